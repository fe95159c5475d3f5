/*
 * Holds the signed-in player's profile (name, gold, daily ad and Facebook counters, avatar) and
 * keeps it in step with either a guest record stored by ServicesManager or an in-memory Facebook
 * profile. InitCheck and the Login coroutines choose the source, and the coroutines set accType,
 * which every mutator checks before deciding whether to persist. In guest mode each mutator reads
 * the guest record, changes one field, mirrors it into the property and writes the record back; in
 * Facebook mode only the property changes. After either profile loads, AccountManager is asked to
 * refresh the user info popup.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using System;

//=================================
//  OnlineDataManager
//=================================
public class OnineDataManager : Singleton<OnineDataManager>
{
	//===========================
	//   Public Properties
	//===========================
	#region Public Properties

	public string UserName { get; private set; }
	public int UserGold { get; private set; }
	public bool IsNewUser { get; private set; }
	public int LastAdsDay { get; private set; }
	public int LastFbDay { get; private set; }
	public int CountAdsDay { get; private set; }
	public int CountFbDay { get; private set; }
	public int AvatarID { get; private set; }

	#endregion

	//===========================
	//   Private Fields
	//===========================
	#region  Private Fields

	enum AccountType { NotLogin, Guest, Facebook };

	/// <summary>
	/// Starts as NotLogin and is changed only by IELoginFacebook and IELoginGuest; SetGuestData on
	/// its own leaves it as it was.
	/// </summary>
	AccountType accType = AccountType.NotLogin;

	#endregion

	//===========================
	//   Unity Callbacks
	//===========================
	void Start()
	{

	}

	
	//===========================
	//   Private Methods
	//===========================
	private void SetGuestData()
	{
		Debug.Log("SetGuestData");

		// Every field of the stored guest record is copied into the properties before the popup
		// refresh, so the refresh sees the loaded values.
		UserData guestData = ServicesManager.Instance.GetGuestData();

		UserName = guestData.name;
		UserGold = guestData.gold;
		IsNewUser = guestData.isNewUser;
		LastAdsDay = guestData.lastAdsDay;
		LastFbDay = guestData.lastFbDay;
		CountAdsDay = guestData.countAdsDay;
		CountFbDay = guestData.countFbDay;
		AvatarID = guestData.avatarID;

		AccountManager.Instance.SyncDataToUserInfoPoup();
	}

	private void SetFacebookData()
	{
		Debug.Log("SetFacebookData");

		// Facebook mode fills the profile with fixed values rather than reading storage, and later
		// changes to these properties are not written to the guest record.
		UserName = "FB Tester";
		UserGold = 20000;
		IsNewUser = true;
		LastAdsDay = -1;
		LastFbDay = -1;
		CountAdsDay = 0;
		CountFbDay = 0;
		AvatarID = 1;

		AccountManager.Instance.SyncDataToUserInfoPoup();
	}
	
	//===========================
	//   Public Methods
	//===========================
	/// <summary>
	/// Login (Guest or Facebook)
	/// </summary>
	public void InitCheck()
	{
		// A Facebook login remembered in the shop record takes priority. Guest data loads only
		// when that login's callback reports false, and the return stops the default guest load
		// below from also running.
		if (IsLocalFacebookLogin())
		{
			LoginFacebook((bool success) => { 
                if (!success)
				{
					SetGuestData();
				}
            });
			return;
		}

		// Default
		SetGuestData();
	}

	public void ClickLoginFacebook()
	{
		LoginFacebook((bool success) => { 
			if (!success)
			{
			}
		});
	}

	public bool IsLogin()
	{
		return accType != AccountType.NotLogin;
	}

	public bool IsLoginGuest()
	{
		return accType == AccountType.Guest;
	}

	public bool IsLoginFacebook()
	{
		return accType == AccountType.Facebook;
	}

	bool IsLocalFacebookLogin()
	{
        if (ServicesManager.Instance.GetShop().isLoginFacebook){
			return true;
		}
		return false;
	}

	public void LoginFacebook(Action<bool> callback)
	{
		StartCoroutine(IELoginFacebook(callback));
	}

	IEnumerator IELoginFacebook(Action<bool> callback)
	{
		// Yielding 0 defers the work by one frame, so LoginFacebook returns before accType, the
		// profile and the callback change anything.
		yield return 0;

		accType = AccountType.Facebook;
		SetFacebookData();

		callback(true);
	}

	public void LoginGuest(Action<bool> callback)
	{
		StartCoroutine(IELoginGuest(callback));
	}

	IEnumerator IELoginGuest(Action<bool> callback)
	{
		yield return 0;

		accType = AccountType.Guest;
		SetGuestData();

		callback(true);
	}

	public void AddGold(int bonus)
	{
		// Facebook mode changes only the in-memory total. Guest mode round-trips the stored
		// record: with 500 stored gold and a bonus of 100, the record and UserGold both become
		// 600.
		if (IsLoginFacebook())
		{
			UserGold += bonus;
		}
		else
		{
			UserData guestData = ServicesManager.Instance.GetGuestData();
			guestData.gold += bonus;

			this.UserGold = guestData.gold;

			ServicesManager.Instance.SetGuestData(guestData);
		}
	}

	/// <summary>
	/// Uses the same split as AddGold but subtracts, updating either the in-memory total or the
	/// stored guest record.
	/// </summary>
	public void UseGold(int number)
	{
		if (IsLoginFacebook())
		{
			UserGold -= number;
		}
		else
		{
			UserData guestData = ServicesManager.Instance.GetGuestData();
			guestData.gold -= number;

			this.UserGold = guestData.gold;

			ServicesManager.Instance.SetGuestData(guestData);
		}
	}

	/// <summary>
	/// Like the setters below, guest mode writes the value to both the stored record and the
	/// property so the two stay equal, while Facebook mode leaves storage untouched.
	/// </summary>
	public void SetCountAdsDay(int number)
	{
		if (IsLoginFacebook())
		{
			this.CountAdsDay = number;
		}
		else
		{
			UserData guestData = ServicesManager.Instance.GetGuestData();
			guestData.countAdsDay = number;
			this.CountAdsDay = number;

			ServicesManager.Instance.SetGuestData(guestData);
		}
	}

	public void SetCountFbDay(int number)
	{
		if (IsLoginFacebook())
		{
			this.CountFbDay = number;
		}
		else
		{
			UserData guestData = ServicesManager.Instance.GetGuestData();
			guestData.countFbDay = number;
			this.CountFbDay = number;

			ServicesManager.Instance.SetGuestData(guestData);
		}
	}

	public void SetLastAdsDay(int day)
	{
		if (IsLoginFacebook())
		{
			this.LastAdsDay = day;
		}
		else
		{
			UserData guestData = ServicesManager.Instance.GetGuestData();
			guestData.lastAdsDay = day;
			this.LastAdsDay = day;

			ServicesManager.Instance.SetGuestData(guestData);
		}
	}

	public void SetLastFbDay(int day)
	{
		if (IsLoginFacebook())
		{
			this.LastFbDay = day;
		}
		else
		{
			UserData guestData = ServicesManager.Instance.GetGuestData();
			guestData.lastFbDay = day;
			this.LastFbDay = day;

			ServicesManager.Instance.SetGuestData(guestData);
		}
	}

	public void SetAvatarId(int avatarID)
	{
		if (IsLoginFacebook())
		{
			this.AvatarID = avatarID;
		}
		else
		{
			UserData guestData = ServicesManager.Instance.GetGuestData();
			guestData.avatarID = avatarID;
			this.AvatarID = avatarID;

			ServicesManager.Instance.SetGuestData(guestData);
		}
	}
}
