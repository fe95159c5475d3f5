// Stand-in for Ultimate Mobile's share utility (UM_ShareUtility): prints what would be shared.
using System;
using UnityEngine;

public static class UM_ShareUtility
{
	public static void FacebookShare(string caption, Texture2D texture)
	{
		Console.Out.WriteLine("[share] facebook: " + caption + (texture != null ? " (with screenshot)" : ""));
	}
}
