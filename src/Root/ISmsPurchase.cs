/*
 * Sends an SMS to an address and reports a bool result through a callback.
 */
using System;

namespace Root
{
	public interface ISmsPurchase
	{
		void SendSms (string address, string content, Action<bool> callBack);
	}
	
}
