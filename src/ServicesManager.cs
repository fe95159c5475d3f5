using System;
using System.Collections.Generic;
using UnityEngine;
using Root;

/// <summary>
/// Holds the device services (native popups, JSON, SMS and in-app store) and the data kept between
/// starts: settings, shop flags and guest data, each stored as JSON in PlayerPrefs.
/// </summary>
public class ServicesManager : Singleton<ServicesManager>
{
	private const string KEY_SETTING = "setting";
	private const string KEY_SHOP = "shop";
	private const string KEY_GUEST_DATA = "guestData";

	public INativePopup nativePopup;
	public IJsonService jsonService;
	public ISmsPurchase smsService;
	public IInAppPurchaseService iapService;

	private void Awake()
	{
		nativePopup = new UMNativePopup();
		// Json.NET rather than JsonUtility: it also writes properties (see UnityJsonModule).
		jsonService = new JsonDotNetModule();
		smsService = new SmsPurchaseEVROVIAModule();
		iapService = new Store.InAppStore();
		iapService.ConnectInit();
	}

	public Setting GetSetting()
	{
		return Load<Setting>(KEY_SETTING);
	}

	public void SetSetting(Setting setting)
	{
		Save(KEY_SETTING, setting);
	}

	public Shop GetShop()
	{
		return Load<Shop>(KEY_SHOP);
	}

	public UserData GetGuestData()
	{
		return Load<UserData>(KEY_GUEST_DATA);
	}

	public void SetGuestData(UserData data)
	{
		Save(KEY_GUEST_DATA, data);
	}

	/// <summary>
	/// Asks the store for the gold packs AccountManager sells; each one the store restores is paid
	/// out as its purchase would be.
	/// </summary>
	public void RestorePurchase()
	{
		Dictionary<string, Action<bool>> callbacks = new Dictionary<string, Action<bool>>();
		callbacks["cotuong1"] = isSuccess => OnRestored(isSuccess, 10000);
		callbacks["cotuong2"] = isSuccess => OnRestored(isSuccess, 25000);
		callbacks["cotuong3"] = isSuccess => OnRestored(isSuccess, 35000);
		iapService.RestorePurchase(callbacks);
	}

	private void OnRestored(bool isSuccess, int value)
	{
		if (!isSuccess)
		{
			return;
		}
		nativePopup.ShowMessage("Thông báo", "Bạn được cộng " + value + " xu", () =>
		{
		});
		Singleton<OnlineGameManager>.Instance.AddGold(value);
	}

	/// <summary>
	/// Each call returns a fresh copy; a key never written gives the type's defaults.
	/// </summary>
	private T Load<T>(string key) where T : new()
	{
		if (PlayerPrefs.HasKey(key))
		{
			T value = jsonService.FromJson<T>(PlayerPrefs.GetString(key));
			if (value != null)
			{
				return value;
			}
		}
		return new T();
	}

	private void Save(string key, object value)
	{
		PlayerPrefs.SetString(key, jsonService.ToJson(value));
		PlayerPrefs.Save();
	}
}
