/*
 * Keeps the player's profile and gold in a GameData snapshot, mirrors it onto the home, popup and
 * profile UI, and routes store actions (SMS, in-app purchase, rewarded video, share, restore) to
 * platform services. Awake seeds guest defaults and an empty GameData so the UI methods have data
 * to read. Start and every UpdateGameData call then recompute the daily ad and share limits and
 * repaint the profile. Every store handler plays a click, then returns early when
 * CheckOnlineStatus reports offline.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AccountManager : Singleton<AccountManager>
	{
		// ---------------------------------------- CONSTANTS ----------------------------------------
		public const int GoldPerMatch = 1000;
		// ---------------------------------------- VARS ----------------------------------------

		public string AccName { get; private set; }
		public int AccAvatar { get; private set; }
		public int AccWin { get; private set; }
		public int AccLose { get; private set; }
		public int AccGold { get; private set; }

		public Text txtHomeGold, txtPopupGold;
        public Button btnWatchAds;
        public Button btnShareFB;

		public Image imgAvatar;
		public Text txtUserName;
		public Text txtNumWin;
		public Text txtNumLose;
		public Text txtWinRate;
		public Text txtGoldInfo;
		private int countTimeWatchAds;
		private int countTimeShareFB;
		private const int ADS_PER_DAY = 2;
		private const int SHARE_PER_DAY = 3;

		private GameData _data;
		/// <summary>
		/// True while today's rewarded videos are below ADS_PER_DAY; ClickViewAdsForGold uses it to
		/// choose between the rewarded video and the fallback video.
		/// </summary>
		private bool isCheckVideoUnity = true;

		private void Awake()
		{
			_data = new GameData();

			AccName = "Guest";
			AccAvatar = 0;
			AccGold = 0;
		}

		private void Start()
		{
			// Awake runs before Start, so the limits and popup below are filled from the default
			// GameData until real data arrives.
			Singleton<OnineDataManager>.Instance.InitCheck();

			CheckCanWatchAds();
			CheckCanShareFb();
			SyncDataToUserInfoPoup();
		}

		/// <summary>
		/// Co thể thay đổi (rename) khi login bằng chế độ login khác nhau(vài options)
		/// </summary>
		/// <param name="userName"></param>
		public void UpdateUserInfo(string userName)
		{
			AccName = userName;
			// Only non-Facebook logins get the prefix, and the result is cut to 12 characters:
			// "Player1" becomes "Guest Player1" (13) and is trimmed to "Guest Player".
			if (!Singleton<FacebookManager>.Instance.IsLogin())
			{
				AccName = "Guest " + AccName;
				AccName = AccName.Substring(0, Math.Min(12, AccName.Length));
			}
			txtUserName.text = AccName;
		}

        public void UpdateGameData(GameData data)
        {
            _data = data;
            AccGold = data.Gold;
			// đồng bộ avatar mỗi khi nhận được data mới
			Setting setting = Singleton<ServicesManager>.Instance.GetSetting();
			// Settings are written and the avatar resynced only when the id differs, so repeated
			// updates with the same avatar cause no extra writes.
			if(setting.avatarId != data.Avatar)
            {
				setting.avatarId = data.Avatar;
				Singleton<ServicesManager>.Instance.SetSetting(setting);
				Singleton<SettingManager>.Instance.SyncAvatar();
			}

			CheckCanWatchAds();
			CheckCanShareFb();

			SyncDataToUserInfoPoup();
		}

        public void SyncDataToUserInfoPoup()
        {
			txtGoldInfo.text = _data.Gold.ToString();
			AccAvatar = _data.Avatar;
			imgAvatar.sprite = Singleton<AssetsManager>.Instance.GetAvatar(AccAvatar);
			txtNumWin.text = _data.Wins.ToString();
			txtNumLose.text = _data.Loses.ToString();
			// tính tỉ lệ thắng
			AccWin = _data.Wins;
			AccLose = _data.Loses;
			// No losses shows 100 % even at zero wins, which also keeps the division below from
			// dividing by zero. Otherwise the rate is truncated: 1 win and 2 losses gives 33.3 and
			// shows "33 %", and the "00" format pads 1 win in 20 games to "05 %".
			if (AccLose == 0)
			{
				txtWinRate.text = "100 %";
			}
			else
			{
				txtWinRate.text = ((int)(100f * AccWin / (AccWin + AccLose))).ToString("00") + " %";
			}

			SyncGoldToText();
		}

		/// <summary>
		/// Yêu cầu online để nhận và trả dữ liệu
		/// </summary>
		/// <returns></returns>
		public bool CheckOnlineStatus()
		{
			// Every store action gates on this; when not ready, a reconnect popup is shown and the
			// caller returns without acting.
			if (Singleton<OnlineGameManager>.Instance.IsReadyLogin())
			{
				return true;
			}
			Singleton<UIManager>.Instance.ShowPopupTryReconnectInternet();
			return false;
		}

		/// <summary>
		/// Yêu cầu có 1000 vàng để chơi
		/// </summary>
		/// <returns></returns>
		public bool CheckGoldCanPlay()
		{
			// Null data or gold below GoldPerMatch both show the need-more-gold popup and return
			// false; exactly 1000 gold is enough.
			if (_data != null && _data.Gold >= GoldPerMatch)
			{
				return true;
			}
			Singleton<UIManager>.Instance.ShowPopupNeedMoreGold();
			return false;
		}

        private void CheckCanWatchAds()
        {
			// The button is always re-enabled here; the daily cap is expressed only by switching
			// isCheckVideoUnity.
			btnWatchAds.interactable = true;
			isCheckVideoUnity = true;
			int curDay = DateTime.Now.DayOfYear;
			int lastDay = _data.LastWatchAds.DayOfYear;
			countTimeWatchAds = _data.CountWatchAds;
			// When the last watch fell on today's day of year and the count has reached
			// ADS_PER_DAY (2), the rewarded path is closed.
			if (lastDay >= 0 && lastDay == curDay && countTimeWatchAds >= ADS_PER_DAY)
			{
				isCheckVideoUnity = false;
			}
		}

        private void CheckCanShareFb()
        {
			btnShareFB.interactable = true;
            Shop shop = Singleton<ServicesManager>.Instance.GetShop();
            int curDay = DateTime.Now.DayOfYear;
            int lastDay = _data.LastShareFB.DayOfYear;
            countTimeShareFB = _data.CountShareFB;
            // Same rule as for ads but with SHARE_PER_DAY (3), and here the share button itself is
            // disabled.
            if (lastDay >= 0 && lastDay == curDay && countTimeShareFB >= SHARE_PER_DAY)
            {
            	btnShareFB.interactable = false;
            }
        }

		private void SyncGoldToText()
		{
			txtHomeGold.text = _data.Gold.ToString();
			txtPopupGold.text = _data.Gold.ToString();
		}

		#region Store

		public void ClickBuySMS(int choice)
		{
			Debug.Log("ClickBuySMS: " + choice);
			Singleton<SoundManager>.Instance.PlayButtonClick();
			if (!CheckOnlineStatus())
			{
				return;
			}
			// Choice 0 maps to 5000 gold, 1 to 10000 and 2 to 15000; other values do nothing.
			switch (choice)
			{
				case 0:
					PrepareSms(5000);
					break;
				case 1:
					PrepareSms(10000);
					break;
				case 2:
					PrepareSms(15000);
					break;
			}
		}

		public void ClickBuyCard(int choice)
		{
			Debug.Log("ClickBuyCard: " + choice);
			Singleton<SoundManager>.Instance.PlayButtonClick();
			if (!CheckOnlineStatus())
			{
				return;
			}
			switch (choice)
			{
				case 0:
					break;
				case 1:
					break;
				case 2:
					break;
			}
		}

		public void ClickBuyVisaIAP(int choice)
		{
			Debug.Log("ClickBuyVisaIAP: " + choice);
			Singleton<SoundManager>.Instance.PlayButtonClick();
			if (!CheckOnlineStatus())
			{
				return;
			}
			// Choices 0, 1 and 2 buy 10000, 25000 and 35000 gold; any other value is ignored.
			switch (choice)
			{
				case 0:
					CallIapBuyGold(10000);
					break;
				case 1:
					CallIapBuyGold(25000);
					break;
				case 2:
					CallIapBuyGold(35000);
					break;
			}
		}

		public void ClickViewAdsForGold()
		{
			Debug.Log("ClickViewAdsForGold");
			Singleton<SoundManager>.Instance.PlayButtonClick();
			if (!CheckOnlineStatus())
			{
				return;
            }

            // Under the daily cap a rewarded video is shown, and the reward is requested from
            // OnlineGameManager only when the callback reports success; the popup states a fixed
            // 500.
            if (isCheckVideoUnity == true)
            {
                Singleton<UnityAdsHelper>.Instance.ShowRewardedAd((bool isSuccess) =>
                {

                        if (isSuccess)
                        {
                            Singleton<OnlineGameManager>.Instance.WatchAdsGold();
                            Singleton<ServicesManager>.Instance.nativePopup.ShowMessage("Thông báo", "Bạn được cộng " + 500 + " xu", () =>
                            {
                                return;

                            });
                        }

                    

                    });
            }
            else
            {


                // Once the cap is reached, a video is still shown through another ad service, but
                // no callback is registered, so nothing is credited on this path.
                AdmobPlugin.Instance().ShowVideoAdmob();


            }

        }

        public void ClickShareFbForGold()
		{
			Debug.Log("ClickShareFbForGold");
			Singleton<SoundManager>.Instance.PlayButtonClick();
			if (!CheckOnlineStatus())
			{
				return;
			}
			// The reward is requested only when FacebookManager reports the share was neither
			// cancelled nor failed.
			Singleton<FacebookManager>.Instance.Share(isSuccess =>
			{
				if (isSuccess)
				{
					Singleton<OnlineGameManager>.Instance.ShareFbGold();
					Singleton<ServicesManager>.Instance.nativePopup.ShowMessage("Thông báo", "Bạn được cộng " + 500 + " xu", () =>
					{
					});
				}
			});
		}

		public void ClickRestorePurchase()
		{
			Debug.Log("ClickRestorePurchase");
			Singleton<SoundManager>.Instance.PlayButtonClick();
			if (!CheckOnlineStatus())
			{
				return;
			}
			Singleton<ServicesManager>.Instance.RestorePurchase();
		}

		private void PrepareSms(int value)
		{
			// Each amount maps to its own fixed destination and message; an amount outside these
			// three sends nothing.
			switch (value)
			{
				case 5000:
					SendSmsBuyGold(value, "XU75COTUONG", "5");
					break;
				case 10000:
					SendSmsBuyGold(value, "XU76COTUONG", "10");
					break;
				case 15000:
					SendSmsBuyGold(value, "XU77COTUONG", "15");
					break;
			}
		}

		private void SendSmsBuyGold(int value, string address, string content)
		{
			// Gold is credited only after the SMS service reports success; a failed send shows
			// nothing.
			Singleton<ServicesManager>.Instance.smsService.SendSms(address, content, isSuccess =>
			{
				if (isSuccess)
				{
					AddGold(value);
					Singleton<ServicesManager>.Instance.nativePopup.ShowMessage("Thông báo", "Bạn được cộng " + value + " xu", () =>
					{
					});
				}
			});
		}

		void CallIapBuyGold(int value)
		{
			// Each amount has its own store product id, and the credited amount is the value
			// passed in; other amounts buy nothing.
			if (value == 10000)
			{
				Singleton<ServicesManager>.Instance.iapService.PurchaseProduct("cotuong1", isSuccess =>
				{
					if (isSuccess)
					{
						AddGold(value);
						Singleton<ServicesManager>.Instance.nativePopup.ShowMessage("Thông báo", "Bạn được cộng " + value + " xu", () =>
						{
						});
					}
				}, true);
			}
			else if (value == 25000)
			{
				Singleton<ServicesManager>.Instance.iapService.PurchaseProduct("cotuong2", isSuccess =>
				{
					if (isSuccess)
					{
						AddGold(value);
						Singleton<ServicesManager>.Instance.nativePopup.ShowMessage("Thông báo", "Bạn được cộng " + value + " xu", () =>
						{
						});
					}
				}, true);
			}
			else if (value == 35000)
			{
				Singleton<ServicesManager>.Instance.iapService.PurchaseProduct("cotuong3", isSuccess =>
				{
					if (isSuccess)
					{
						AddGold(value);
						Singleton<ServicesManager>.Instance.nativePopup.ShowMessage("Thông báo", "Bạn được cộng " + value + " xu", () =>
						{
						});
					}
				}, true);
			}
		}

		private void AddGold(int bonus)
		{
			// Credit goes to OnlineGameManager; AccGold and the gold labels stay unchanged until
			// new GameData arrives through UpdateGameData.
			Singleton<OnlineGameManager>.Instance.AddGold(bonus);
		}

		public void OpenGuideBuyInApp()
		{
			Application.OpenURL("http://guide.example/hoi-dap/huong-dan-nap-tien-tren-google-play.html");
		}

		#endregion
	}
