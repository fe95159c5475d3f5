/*
 * Calls Android ad and SMS plugins from Unity. Instance finds or creates the single component.
 * Each public method first fetches and caches the plugin singleton it needs, then makes static
 * calls on it. SMS calls register a key with the plugin before sending, and SendMessageXU passes a
 * listener proxy so the plugin can report success, failure or cancel back to C# delegates.
 */
using UnityEngine;

public class ManagerCMS : MonoBehaviour {
    public delegate void DelegateResult(int result);

    public enum BannerPos
    {
        TOP = 0,
        BOTTOM = 1
    }

    static ManagerCMS _instance;

    AndroidJavaObject showFullAdsClass;
    AndroidJavaObject bannerAdsClass;
    AndroidJavaObject sendMessageClass;

    /// <summary>
    /// Unlike HandleNative, the created GameObject is not marked DontDestroyOnLoad, so a scene
    /// change destroys it and the next call makes a new one.
    /// </summary>
    public static ManagerCMS Instance ()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<ManagerCMS>();
            if (_instance == null)
            {
                _instance = new GameObject("ManagerCMS").AddComponent<ManagerCMS>();
            }
        }
        return _instance;
    }

    /// <summary>
    /// Each CheckNull method fetches its plugin object at most once per component; later calls
    /// reuse the cached reference.
    /// </summary>
    void CheckNullShowFullAds()
    {
        if (showFullAdsClass == null)
        {
            showFullAdsClass = new AndroidJavaClass("com.norremex.dtac.ads.AdsInterstitial").CallStatic<AndroidJavaObject>("instance");
        }
    }

    void CheckNullShowBannerAds()
    {
        if (bannerAdsClass == null)
        {
            bannerAdsClass = new AndroidJavaClass("com.norremex.dtac.ads.AdsViewPlugin").CallStatic<AndroidJavaObject>("instance");
        }
    }

    void CheckNullSendMessage()
    {
        if (sendMessageClass == null)
        {
            sendMessageClass = new AndroidJavaClass("com.norremex.dtac.utils.SendMessagePlugin").CallStatic<AndroidJavaObject>("instance");
        }
    }

    public void ShowAdsFull()
    {
        CheckNullShowFullAds();

        showFullAdsClass.CallStatic("showAds");
    }

    public void ShowAdsBanner(BannerPos pos = BannerPos.BOTTOM)
    {
        CheckNullShowBannerAds();

        // The position is sent as the enum name, "TOP" or "BOTTOM", not as its number.
        bannerAdsClass.CallStatic("showAds", pos.ToString());
    }

    /// <summary>
    /// Also fetches the banner plugin, so this can be called before ShowAdsBanner ever was.
    /// </summary>
    public void HideAdsBanner()
    {
        CheckNullShowBannerAds();

        bannerAdsClass.CallStatic("hideAds");
    }

    public void SendMessageKH()
    {
        CheckNullSendMessage();

        // The key is saved before sendMessageKH, which takes only dialog texts and no listener, so
        // no result comes back to C#.
        sendMessageClass.CallStatic("saveMessageKH", "YOUR_KH_MESSAGE_KEY"); //KeyKH XiangQi
        sendMessageClass.CallStatic("sendMessageKH",
            "Kích Hoạt Trò Chơi!",
            "Bạn có muốn kích hoạt để chơi game phiên bản đầy đủ 15.000vnđ",
            "Kích Hoạt",
            "Bỏ Qua");
    }

    /// <summary>
    /// Only registers the key; nothing is sent here.
    /// </summary>
    public void SendMessageDT()
    {
        CheckNullSendMessage();
        sendMessageClass.CallStatic("saveMessageDT", "YOUR_DT_MESSAGE_KEY");
    }

    /// <summary>
    /// numberKey is saved first and then the dialog is shown. All three delegates must be non-null,
    /// because each lambda calls its delegate directly.
    /// </summary>
    public void SendMessageXU(string numberKey, string label, string question, string textOK, string textCancel, DelegateResult sucess, DelegateResult failed, DelegateResult cancel)
    {
        CheckNullSendMessage();

        sendMessageClass.CallStatic("saveMessageXU", numberKey);
        sendMessageClass.CallStatic("sendMessageXU",
            label, question, textOK, textCancel,
            new SendMessageListener(
                result => { sucess(result); },
                result => { failed(result); },
                result => { cancel(result); }));
    }

    /// <summary>
    /// Same shape as HandleNative's listener, but bound to this plugin's nested Java interface; the
    /// Java side invokes the three handlers by name.
    /// </summary>
    class SendMessageListener : AndroidJavaProxy
    {
        DelegateResult callBackOnSucess;
        DelegateResult callBackOnFailed;
        DelegateResult callBackOnCancel;

        public SendMessageListener() : base("com.norremex.dtac.utils.SendMessagePlugin$SendMessageListener") { }

        public SendMessageListener(DelegateResult sucess, DelegateResult failed, DelegateResult cancel) : this()
        {
            callBackOnSucess = sucess;
            callBackOnFailed = failed;
            callBackOnCancel = cancel;
        }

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
