// Stand-in for the Mobile Native Popups plugin (MNP): a yes/no dialog, shown as it is made.
using System;

public class MobileNativeDialog : MNPopup
{
	public event Action<MNDialogResult> OnComplete;

	public MobileNativeDialog(string title, string message)
	{
		this.title = title;
		this.message = message;
		kind = "dialog";
		choices = new string[] { "yes", "no" };
		MNP.Open(this);
	}

	internal override void Complete(string choice)
	{
		if (OnComplete != null)
		{
			OnComplete(choice == "yes" ? MNDialogResult.YES : MNDialogResult.NO);
		}
	}
}
