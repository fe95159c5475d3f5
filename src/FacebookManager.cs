/*
 * Wraps the Facebook SDK for init, login and feed sharing, and starts the online connection once
 * the SDK is ready. On mobile or in the editor the connection waits for FB.Init to complete,
 * picking up any saved token first. Other platforms connect at once without Facebook.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class FacebookManager : Singleton<FacebookManager>
{
	// LOGIN
	public string curAccessToken { get; private set; }
	public string curUserId { get; private set; }
	/// <summary>
	/// Only one share can be pending; a second Share call replaces the stored callback.
	/// </summary>
	private Action<bool> shareCallback;

	// USER INFO POPUP
	public GameObject accInfoFbLogin;
	public Text accInfoSuggestLoginFb;


	public void Start()
	{
		if (Application.isMobilePlatform || Application.isEditor)
		{
			FB.Init(OnInitComplete);
		}
		else
		{
			Singleton<OnlineGameManager>.Instance.StartConnect();
		}
	}
	
	public void Share(Action<bool> callback)
	{
		shareCallback = callback;
		// The shared link is the store page built from the app's own identifier.
		Uri appLink = new Uri("https://play.google.com/store/apps/details?id=" + Application.identifier);
		FB.FeedShare(
			string.Empty,
			appLink,
			"Cờ Tướng HD",
			"Cờ Tướng HD",
			"Game Cờ Tướng Online hay nhất",
			new Uri("https://assets.example/icon1.jpg"),
			string.Empty,
			FeedCallback
		);
	}

	/// <summary>
	/// FeedCallback
	/// </summary>
	/// <param name="result"></param>
	private void FeedCallback(IShareResult result)
	{
		// Success means neither cancelled nor carrying an error message.
		shareCallback(!result.Cancelled && string.IsNullOrEmpty(result.Error));
	}

	public bool IsLogin()
	{
		// Reports false before the SDK finishes initializing, even if a session exists.
		return FB.IsInitialized && FB.IsLoggedIn;
	}

	public void ShowByLoginState()
	{
		if (IsLogin())
		{
			accInfoFbLogin.SetActive(false);
			accInfoSuggestLoginFb.text = "Đã đăng nhập và lưu thông tin với Facebook";
		}
		else
		{
			accInfoFbLogin.SetActive(true);
			accInfoSuggestLoginFb.text = "Đăng nhập Facebook để lưu thông tin tài khoản";
		}
	}

	private void OnInitComplete()
	{
		if (FB.IsLoggedIn)
		{
			curAccessToken = AccessToken.CurrentAccessToken.TokenString;
			curUserId = AccessToken.CurrentAccessToken.UserId;
		}
		Singleton<OnlineGameManager>.Instance.StartConnect();
	}

	#region Login
	public void CallFBLogin()
	{
		// Taps before initialization do nothing.
		if (!FB.IsInitialized)
		{
			return;
		}
		if (IsLogin())
		{
			Singleton<ServicesManager>.Instance.nativePopup.ShowMessage("Thông báo", "Bạn đã kết nối Facebook", () =>
			{
			});
			return;
		}

		FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, HandleLoginResult);
	}

	protected void HandleLoginResult(IResult result)
	{
		if (result == null)
			return;
		
		if (!string.IsNullOrEmpty(result.Error))
			return;
		
		if (result.Cancelled)
			return;
		
		if (string.IsNullOrEmpty(result.RawResult))
			return;
		
		// Raw JSON is parsed into FacebookLoginData, whose field names must match the keys
		// access_token and user_id, and the id and token are then sent to OnlineGameManager.
		// Error, cancel or empty results return earlier without changing the stored token.
		FacebookLoginData fbLoginData =
			Singleton<ServicesManager>.Instance.jsonService.FromJson<FacebookLoginData>(result.RawResult);
		curAccessToken = fbLoginData.access_token;
		curUserId = fbLoginData.user_id;
		Singleton<OnlineGameManager>.Instance.LoginFB(curUserId, curAccessToken);
	}

	protected void HandleResult(IResult result)
	{
		if (result == null)
		{
			return;
		}

		if (!string.IsNullOrEmpty(result.Error))
		{
		}
		else if (result.Cancelled)
		{
		}
		else if (!string.IsNullOrEmpty(result.RawResult))
		{
		}
	}
	#endregion
}
public class FacebookLoginData
{
	public string access_token;
	public string user_id;
}
