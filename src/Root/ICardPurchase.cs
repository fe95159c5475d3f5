/*
 * Card purchase that reports its outcome as an int through a callback.
 */
using System;

namespace Root
{
	public interface ICardPurchase
	{
		void Purchase (Action<int> callBack);
	}	
}
