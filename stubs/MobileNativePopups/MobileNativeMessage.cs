// Stand-in for the Mobile Native Popups plugin (MNP): a message with one ok button, shown as it is made.
using System;

public class MobileNativeMessage : MNPopup
{
	public event Action OnComplete;

	public MobileNativeMessage(string title, string message)
	{
		this.title = title;
		this.message = message;
		kind = "message";
		choices = new string[] { "ok" };
		MNP.Open(this);
	}

	internal override void Complete(string choice)
	{
		if (OnComplete != null)
		{
			OnComplete();
		}
	}
}
