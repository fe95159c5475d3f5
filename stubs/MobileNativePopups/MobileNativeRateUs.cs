// Stand-in for the Mobile Native Popups plugin (MNP): the rate-us popup, shown by Start.
// "rate" opens the store address it was given.
using System;
using UnityEngine;

public class MobileNativeRateUs : MNPopup
{
	public event Action<MNDialogResult> OnComplete;
	private string url;

	public MobileNativeRateUs(string title, string message)
	{
		this.title = title;
		this.message = message;
		kind = "rate-us";
		choices = new string[] { "rate", "remind", "decline" };
	}

	public void SetAndroidAppUrl(string appUrl)
	{
		url = appUrl;
	}

	public void SetAppleId(string appleId)
	{
		url = appleId;
	}

	public void Start()
	{
		MNP.Open(this);
	}

	internal override void Complete(string choice)
	{
		if (choice == "rate" && !string.IsNullOrEmpty(url))
		{
			Application.OpenURL(url);
		}
		if (OnComplete != null)
		{
			OnComplete(choice == "rate" ? MNDialogResult.RATE : choice == "remind" ? MNDialogResult.REMIND : MNDialogResult.DECLINE);
		}
	}
}
