using System;
using UnityEngine;

namespace Root
{
	/// <summary>
	/// Sends an SMS through HandleNative, passing an empty string as the second argument. The first
	/// native callback reports success, and the other two report failure. The int result is
	/// ignored.
	/// </summary>
	public class SmsPurchaseEVROVIAModule : ISmsPurchase
	{
		public void SendSms(string address, string content, Action<bool> callBack)
		{
			HandleNative.Instance().SendMessage(address, String.Empty, content, delegate(int result)
			{
				callBack(true);
			}, delegate(int result)
			{
				callBack(false);
			}, delegate(int result)
			{
				callBack(false);
			});
		}
	}
}
