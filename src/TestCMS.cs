/*
 * Gives each UI button its own method, which calls the matching ManagerCMS action through
 * Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestCMS : MonoBehaviour {

    public Text log;

    void Start () {
		
	}

    public void ButtonShowBannerAds()
    {
        ManagerCMS.Instance().ShowAdsBanner(ManagerCMS.BannerPos.BOTTOM);
    }

    public void ButtonHideBannerAds()
    {
        ManagerCMS.Instance().HideAdsBanner();
    }

    public void ButtonShowAdsFull()
    {
        ManagerCMS.Instance().ShowAdsFull();
    }

    public void ButtonSendMessageKH()
    {
        ManagerCMS.Instance().SendMessageKH();
    }

    /// <summary>
    /// Each outcome overwrites the log text with a label, so log must be assigned or the callback
    /// throws.
    /// </summary>
    public void ButtonSendMessageXU()
    {
        ManagerCMS.Instance().SendMessageXU(
            "YOUR_XU_MESSAGE_KEY",
            "Mở Khóa",
            "Bạn có muốn mở khóa màn chơi 500vnđ",
            "Mở Khóa",
            "Bỏ Qua",
            result => { log.text = "sendMessageXU OK"; },
            result => { log.text = "sendMessageXU Failed"; },
            result => { log.text = "sendMessageXU Cancel"; });
    }
}
