// Stand-in for the Mobile Native Popups plugin (MNP): the device's own dialogs and preloader.
// Printed to stdout when shown; the host completes the one on top through MNP.Answer.
using System;
using System.Collections.Generic;

public enum MNDialogResult
{
	YES,
	NO,
	RATE,
	REMIND,
	DECLINE
}

public static class MNP
{
	private static readonly object sync = new object();
	private static readonly List<MNPopup> open = new List<MNPopup>();
	private static string preloader;

	public static void ShowPreloader(string title, string message)
	{
		lock (sync)
		{
			preloader = title + " | " + message;
		}
		Console.Out.WriteLine("[preloader] shown: " + title + " | " + message);
	}

	public static void HidePreloader()
	{
		lock (sync)
		{
			if (preloader == null)
			{
				return;
			}
			preloader = null;
		}
		Console.Out.WriteLine("[preloader] hidden");
	}

	/// <summary>
	/// Completes the popup on top with CHOICE: "yes"/"no" for dialogs, "ok" for messages,
	/// "rate"/"remind"/"decline" for rate-us. False when no popup is up or the choice does not fit it.
	/// </summary>
	public static bool Answer(string choice)
	{
		MNPopup top;
		lock (sync)
		{
			if (open.Count == 0)
			{
				return false;
			}
			top = open[open.Count - 1];
			if (Array.IndexOf(top.choices, choice) < 0)
			{
				return false;
			}
			open.RemoveAt(open.Count - 1);
		}
		top.Complete(choice);
		return true;
	}

	/// <summary>
	/// One line for each open popup (oldest first), then the preloader if it is up.
	/// </summary>
	public static List<string> Describe()
	{
		List<string> lines = new List<string>();
		lock (sync)
		{
			foreach (MNPopup p in open)
			{
				lines.Add(p.Line());
			}
			if (preloader != null)
			{
				lines.Add("[preloader] " + preloader);
			}
		}
		return lines;
	}

	internal static void Open(MNPopup popup)
	{
		lock (sync)
		{
			open.Add(popup);
		}
		Console.Out.WriteLine(popup.Line());
	}
}

public abstract class MNPopup
{
	public string title;
	public string message;
	internal string kind;
	internal string[] choices;

	internal string Line()
	{
		return "[popup] " + kind + ": " + title + " | " + message + " | " + string.Join("/", choices);
	}

	internal abstract void Complete(string choice);
}
