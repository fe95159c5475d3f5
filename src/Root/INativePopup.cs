/*
 * Native dialogs: a message with a close callback, a dialog and a rate-us prompt that report the
 * choice as an int, and a preloader to show, query and hide.
 */
using System;

namespace Root 
{
	public interface INativePopup
	{
		void ShowMessage (string title, string content, Action onClose);
		void ShowDialog (string title, string content, Action<int> onChoose);

		void ShowRateUs (string title, string content, string urlInfo, Action<int> onChoose);

		void ShowPreloader (string title, string message);
		bool IsShowPreloader ();
		void HidePreloader ();
	}
}
