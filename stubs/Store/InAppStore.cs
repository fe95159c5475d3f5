// Stand-in for the in-app store (Google Play billing) behind Root.IInAppPurchaseService.
// Billing answers unpaid: a purchase is refused, nothing is owned and nothing is restored.
// Only a test sets `paid`, which makes every purchase go through and every product be owned.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Store
{
	public class InAppStore : Root.IInAppPurchaseService
	{
		public static bool paid = false;

		public void ConnectInit()
		{
		}

		public bool IsProductPurchased(string productID, bool testResult = false)
		{
			return paid;
		}

		public void PurchaseProduct(string productID, Action<bool> callBack, bool testResult = false)
		{
			Debug.Log("store: purchase " + productID + (paid ? " paid" : " refused"));
			callBack(paid);
		}

		public void RestorePurchase(Dictionary<string, Action<bool>> callbacks, bool testResult = false)
		{
			Debug.Log("store: restore " + (paid ? string.Join(", ", callbacks.Keys) : "nothing"));
			if (!paid)
			{
				return;
			}
			foreach (KeyValuePair<string, Action<bool>> pair in callbacks)
			{
				pair.Value(true);
			}
		}
	}
}
