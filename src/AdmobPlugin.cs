/*
 * Finds or creates one persistent component that wraps the ad SDKs. The first call to Instance()
 * reuses a component already in the scene or creates a new one, keeps it across scene loads, and
 * runs setup once. Setup logs banner events, initializes the SDK and preloads an interstitial and
 * a rewarded video. The show methods then display these ads, and closing a rewarded video preloads
 * the next one and grants gold.
 */
using UnityEngine;

public class AdmobPlugin : MonoBehaviour
{
    private static AdmobPlugin _instance;
    public static AdmobPlugin Instance()
    {
        if (_instance == null)
        {
            // DontDestroy => 있으면 이걸 쓰고 
            _instance = FindObjectOfType<AdmobPlugin>(); 
            if (_instance == null) 
            {
                _instance = new GameObject("AdmobPlugin").AddComponent<AdmobPlugin>();
            }

            // Runs for both a found and a newly created object, so the wrapper survives scene
            // changes.
            DontDestroyOnLoad(_instance.gameObject);

            // The flag keeps the setup from running twice if a found component was already set up.
            if (!_instance.isInit)
            {
                _instance.isInit = true;
                _instance.initAdmob();
            }
        }

        return _instance;
    }
    // Use this for initialization
    void Start()
    {
        
    }

    bool isInit = false;
    /// <summary>
    /// Only initAdmob assigns this, so ShowFullAd and ShowBannerBot need Instance() to have been
    /// called first.
    /// </summary>
    admob.Admob ad;
    void initAdmob()
    {
        
        ad = admob.Admob.Instance();
        ad.bannerEventHandler += onBannerEvent;
        ad.initAdmob("YOUR_ADMOB_AD_UNIT_ID", "");
        ad.loadInterstitial();
        LoadVideoAdmob();

        Debug.Log("admob inited -------------");
    }

    public void ShowFullAd()
    {
        ad.showInterstitial();
        // Queues the next interstitial right after showing one, so a later call has one ready.
        ad.loadInterstitial();
    }

    public void ShowBannerBot()
    {
        ad.showBannerRelative(admob.AdSize.Banner, admob.AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
    }


    /// <summary>
    /// banner event
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="msg"></param>
    void onBannerEvent(string eventName, string msg)
    {
        Debug.Log("handler onAdmobBannerEvent---" + eventName + "   " + msg);

    }


    public void LoadVideoAdmob()
    {
        GoogleMobileAd.LoadRewardedVideo();
        // Removing the handler before adding it keeps it registered once, however often this
        // method runs.
        GoogleMobileAd.OnRewardedVideoAdClosed -= onCLoseVideoAdmob;
        GoogleMobileAd.OnRewardedVideoAdClosed += onCLoseVideoAdmob;
    }

    public void ShowVideoAdmob()
    {
        GoogleMobileAd.ShowRewardedVideo();
    }

    private void onCLoseVideoAdmob()
    {
        GoogleMobileAd.LoadRewardedVideo();
        // The reward is given on the close event, after the next video has been queued.
        Singleton<OnlineGameManager>.Instance.AddGold(500);
        Singleton<ServicesManager>.Instance.nativePopup.ShowMessage("Thông báo", "Bạn được cộng " + 500 + " xu", () => {
        });
    }
}
