/*
 * Wraps the native dialog, message, rate-us and preloader popups and turns button results into
 * integer choices. The dialog and rate-us callbacks are each stored in one field and read when the
 * popup completes. Opening a second popup of the same kind before the first closes therefore makes
 * both report to the newer callback.
 */
using System;
using UnityEngine;

namespace Root
{
	public class UMNativePopup : INativePopup
	{
		private Action<int> onChooseDialog;
		private Action<int> onChooseRateUs;
		
		private bool _isShowPreloader;
		
		public void ShowDialog(string title, string content, Action<int> onChoose)
		{
			onChooseDialog = onChoose;

			MobileNativeDialog dialog = new MobileNativeDialog(title, content);
			dialog.OnComplete += OnDialogClose;
		}
		
		/// <summary>
		/// YES maps to 0 and NO to 1. Any other result calls nothing.
		/// </summary>
		private void OnDialogClose(MNDialogResult result) 
		{
			switch (result) {
				case MNDialogResult.YES:
					onChooseDialog(0);
					break;
				
				case MNDialogResult.NO :
				{
					onChooseDialog(1);
					break;
				
				}
			}
		}
		
		public void ShowMessage(string title, string content, Action onClose)
		{
			MobileNativeMessage popup = new MobileNativeMessage(title, content);
			popup.OnComplete += onClose;
		}
		
		/// <summary>
		/// urlInfo is used as the Android app URL or the Apple id, depending on the platform. On
		/// other platforms it is not applied.
		/// </summary>
		public void ShowRateUs(string title, string content, string urlInfo, Action<int> onChoose)
		{
			onChooseRateUs = onChoose;

			MobileNativeRateUs popup = new MobileNativeRateUs(title, content);
			if (Application.platform == RuntimePlatform.Android)
			{
				popup.SetAndroidAppUrl(urlInfo);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				popup.SetAppleId(urlInfo);
			}
			popup.OnComplete += OnRatePopUpClose;
			popup.Start();
		}
		
		/// <summary>
		/// RATE maps to 0, REMIND to 1 and DECLINE to 2. Any other result calls nothing.
		/// </summary>
		private void OnRatePopUpClose(MNDialogResult result) 
		{
			switch (result) 
			{
				case MNDialogResult.RATE :
					onChooseRateUs(0);
					break;

				case MNDialogResult.REMIND:
				{
					onChooseRateUs(1);
					break;
				}

				case MNDialogResult.DECLINE:
				{
					onChooseRateUs(2);
					break;
				}
			}
		}
		
		/// <summary>
		/// The flag only tracks calls made through this class, not preloaders shown or hidden
		/// elsewhere.
		/// </summary>
		public void ShowPreloader(string title, string message)
		{
			_isShowPreloader = true;
			MNP.ShowPreloader(title, message);
		}
		
		public void HidePreloader()
		{
			_isShowPreloader = false;
			MNP.HidePreloader();
		}
		
		public bool IsShowPreloader()
		{
			return _isShowPreloader;
		}
	}
}
