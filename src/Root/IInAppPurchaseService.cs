/*
 * In-app store access: initialise the connection, check or buy a product by id, and restore
 * purchases with one callback per product id; every testResult parameter defaults to false.
 */
using System;
using System.Collections.Generic;

namespace Root 
{
	public interface IInAppPurchaseService
	{
		void ConnectInit ();
		bool IsProductPurchased (string productID, bool testResult = false);
		void PurchaseProduct (string productID, Action<bool> callBack, bool testResult = false);
		void RestorePurchase (Dictionary<string, Action<bool>> callbacks, bool testResult = false);
	}
}
