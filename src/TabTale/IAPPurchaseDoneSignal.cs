/*
 * Declares the signal raised when an in-app purchase finishes, together with the result it
 * carries.
 */
using strange.extensions.signal.api;
using strange.extensions.signal.impl;

namespace TabTale
{
	public class IAPPurchaseDoneSignal : Signal<PurchaseIAPResult>
	{
		
	}

	public class PurchaseIAPResult
	{
		public InAppPurchasableItem purchasedItem;
		public PurchaseIAPResultCode result;
		public BillerErrors error;
		
		/// <summary>
		/// Result and error default to success, so callers reporting a successful purchase need to
		/// pass only the item.
		/// </summary>
		public PurchaseIAPResult(InAppPurchasableItem purchasedItem, PurchaseIAPResultCode result = PurchaseIAPResultCode.Success, BillerErrors error = BillerErrors.NO_ERROR)
		{
			this.purchasedItem = purchasedItem;
			this.result = result;
			this.error = error;
		}
	}
}
