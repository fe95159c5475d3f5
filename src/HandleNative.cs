/*
 * Bridges Unity code to an Android SMS plugin. Awake fetches the plugin's singleton object and
 * registers the app key. Each send method then forwards its dialog texts, plus a
 * SendMessageListener proxy, to the plugin's static sendMessage. Instance returns the one
 * component, finding or creating it and keeping its GameObject across scene loads. The plugin
 * reports the outcome by calling back into the listener, which hands an int result to the caller's
 * success, failure or cancel delegate.
 */
using UnityEngine;

/// <summary>
/// Wraps a Java SMS plugin. sms is set only in Awake, and only on a mobile platform, so every send
/// method throws a null reference in the editor.
/// </summary>
public class HandleNative : MonoBehaviour
{
    public delegate void DelegateResult(int result);
    public static AndroidJavaClass mainActivity;
    public static AndroidJavaObject sms;
    public static AndroidJavaObject sendMessageClass;

    private bool isInit;
    static HandleNative _instance;

    private string KeyApp = "YOUR_SMS_APP_KEY";

    static DelegateResult successCallback, failedCallback, cancelCallback;

    /// <summary>
    /// AddComponent inside Instance runs this at once, so a newly created instance has sms ready
    /// before Instance returns. saveSMS registers the app key before any send can happen.
    /// </summary>
    void Awake()
    {
        if (Application.isMobilePlatform)
        {
            sms = new AndroidJavaClass("com.evrovia.plugin.sms.SendMessagePlugin").CallStatic<AndroidJavaObject>("instance");

            sms.CallStatic("saveSMS", KeyApp);
        }
    }

    /// <summary>
    /// An existing component, such as one placed in a scene, is reused; a new GameObject is made
    /// only when none is found. DontDestroyOnLoad is applied only on the call that first resolves
    /// _instance.
    /// </summary>
    public static HandleNative Instance()
    {
        if (_instance == null)
        {
            _instance = GameObject.FindObjectOfType<HandleNative>();
            if (_instance == null)
            {
                _instance = new GameObject("HandleNative").AddComponent<HandleNative>();
            }

            DontDestroyOnLoad(_instance.gameObject);

            if (!_instance.isInit)
            {
                _instance.isInit = true;

            }
        }
        return _instance;
    }

    /// <summary>
    /// Uses a fixed key and fixed texts. Only success is handled, by a log line, while failure and
    /// cancel results are dropped.
    /// </summary>
    public void sendMessage()
    {
        sms.CallStatic("sendMessage", "YOUR_SMS_KEY", "Gửi tin kích hoạt?", "Bạn có muốn gửi tin nhắn giá 15.000vnđ", "Đồng Ý", "Bỏ Qua", new SendMessageListener(
            result => { Debug.Log("SEND OK"); },
            result => { },
            result => { }));
    }
    /// <summary>
    /// Each delegate is invoked inside a lambda that is itself never null, so the listener's null
    /// checks don't guard a null argument; callers must pass all three delegates.
    /// </summary>
    public void SendMessageKH(string numberKey, string name, DelegateResult sucess, DelegateResult failed, DelegateResult cancel)
    {
        sms.CallStatic("sendMessage", numberKey, name, "Gửi tin kích hoạt?", "Bạn có muốn kích hoạt để chơi game phiên bản đầy đủ với phí 15.000đ không ?", "Đồng Ý", "Bỏ Qua", new SendMessageListener(
            result => { sucess(result); },
            result => { failed(result); },
            result => { cancel(result); }));
    }

    /// <summary>
    /// The score goes to the plugin as a string and is also spliced into the prompt text; for
    /// example, point 120 appears as "120" both in the third argument and inside the content.
    /// </summary>
    public void SendMessageDuaTop(string numberKey, string name, int point, DelegateResult sucess, DelegateResult failed, DelegateResult cancel)
    {
        sms.CallStatic("sendMessage", numberKey, name, point.ToString(), "Gửi điểm đua top?", "Hiện tại bạn "
            + name + " đang đạt kỷ lục với " + point.ToString() + " điểm. Bạn có muốn đua top với giá 5.000 VNĐ không?", "Đồng Ý", "Bỏ Qua", new SendMessageListener(
            result => { sucess(result); },
            result => { failed(result); },
            result => { cancel(result); }));
    }

    /// <summary>
    /// After point, the argument order is title, content, OK text, cancel text, the same order the
    /// fixed-text overload builds.
    /// </summary>
    public void SendMessageDuaTop(string numberKey, string name, int point, string title, string content, string oKtext, string cancelText, DelegateResult sucess, DelegateResult failed, DelegateResult cancel)
    {
        sms.CallStatic("sendMessage", numberKey, name, point.ToString(), title, content, oKtext, cancelText, new SendMessageListener(
            result => { sucess(result); },
            result => { failed(result); },
            result => { cancel(result); }));
    }

    public void SendMessageKH(string numberKey, string name, string title, string content, string oKtext, string cancelText, DelegateResult sucess, DelegateResult failed, DelegateResult cancel)
    {
        sms.CallStatic("sendMessage", numberKey, name, title, content, oKtext, cancelText, new SendMessageListener(
            result => { sucess(result); },
            result => { failed(result); },
            result => { cancel(result); }));
    }

    /// <summary>
    /// Passes only key, name and score to a four-argument sendMessage, with no dialog texts.
    /// </summary>
    public void SendMessage(string numberKey, string name, string score, DelegateResult sucess, DelegateResult failed, DelegateResult cancel)
    {
        Debug.Log("Gui tin nhan: " + name + ":" + score);
        sms.CallStatic("sendMessage", numberKey, name, score, new SendMessageListener(
            result => { sucess(result); },
            result => { failed(result); },
            result => { cancel(result); }));
    }

    public void SendMessage(string KeyKH, DelegateResult sucess, DelegateResult failed, DelegateResult cancel)
    {
        sms.CallStatic("sendMessage", KeyKH, new SendMessageListener(
            result => { sucess(result); },
            result => { failed(result); },
            result => { cancel(result); }));
    }

    /// <summary>
    /// Implements the plugin's nested Java listener interface. The plugin calls onSuccess, onFailed
    /// and onCancel by name, so these method names and their int parameter must match the Java
    /// side.
    /// </summary>
    class SendMessageListener : AndroidJavaProxy
    {
        DelegateResult callBackOnSucess;
        DelegateResult callBackOnFailed;
        DelegateResult callBackOnCancel;

        public SendMessageListener() : base("com.evrovia.plugin.sms.SendMessagePlugin$SendMessageListener") { }

        public SendMessageListener(DelegateResult sucess, DelegateResult failed, DelegateResult cancel) : this()
        {
            callBackOnSucess = sucess;
            callBackOnFailed = failed;
            callBackOnCancel = cancel;
        }

        /// <summary>
        /// Each handler forwards result unchanged. It does nothing when its delegate was left null,
        /// as happens with the parameterless constructor.
        /// </summary>
        void onSuccess(int result)
        {
            if (callBackOnSucess != null)
            {
                callBackOnSucess(result);
            }
        }

        void onFailed(int result)
        {
            if (callBackOnFailed != null)
            {
                callBackOnFailed(result);
            }
        }

        void onCancel(int result)
        {
            if (callBackOnCancel != null)
            {
                callBackOnCancel(result);
            }
        }
    }
}
