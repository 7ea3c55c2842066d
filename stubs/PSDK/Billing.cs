// Stands in for the publisher SDK's (PSDK) billing / app transaction service. Unpaid: nothing is
// owned and every purchase fails as cancelled, unless a test says otherwise (ApprovePurchases).
// Calls go to PsdkLog.Calls (service "Billing").
using System;
using System.Collections.Generic;

namespace TabTale
{
    public enum PurchaseIAPResultCode
    {
        Success,
        Cancelled,
    }

    public enum BillerErrors
    {
        NO_ERROR,
        PURCHASE_CANCELLED,
    }

    /// <summary>An item that can be bought in the app, by the game's item id.</summary>
    public class InAppPurchasableItem
    {
        public string id;
    }
}

namespace TabTale.SharedServices.AppTransactionService
{
    public class PsdkBillingService
    {
        private readonly HashSet<string> _owned = new HashSet<string>();

        /// <summary>Test switch: purchases go through (the test plays the paying player). Off by default.</summary>
        public bool ApprovePurchases { get; set; }

        /// <summary>Raised for each purchase or restored purchase: product id, result, error.</summary>
        public event Action<string, PurchaseIAPResultCode, BillerErrors> onPurchaseResult;

        public bool IsPurchased(string iapId)
        {
            return iapId != null && _owned.Contains(iapId);
        }

        public void Purchase(string iapId)
        {
            Log("Purchase", iapId, ApprovePurchases);
            if (ApprovePurchases && iapId != null)
            {
                _owned.Add(iapId);
                Raise(iapId, PurchaseIAPResultCode.Success, BillerErrors.NO_ERROR);
            }
            else
            {
                Raise(iapId, PurchaseIAPResultCode.Cancelled, BillerErrors.PURCHASE_CANCELLED);
            }
        }

        private void Raise(string iapId, PurchaseIAPResultCode result, BillerErrors error)
        {
            if (onPurchaseResult != null) onPurchaseResult(iapId, result, error);
        }

        private static void Log(string method, params object[] args)
        {
            TabTale.Plugins.PSDK.PsdkLog.Record("Billing", method, args);
        }
    }
}
