using System;
using System.Collections.Generic;
using TabTale;
using TabTale.SharedServices.AppTransactionService;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>The game's answers about its store products: the item key of each store id.</summary>
    public interface ICocoStoreConfigData
    {
        string GetStoreKey(CocoStoreID storeId);
    }

    /// <summary>The framework's default store config: a store id's item key is its name.</summary>
    public class CocoStoreConfigData : ICocoStoreConfigData
    {
        public virtual string GetStoreKey(CocoStoreID storeId)
        {
            return storeId.ToString();
        }
    }

    /// <summary>
    /// The store: what is bought and buying. A store id's item key comes from ICocoStoreConfigData (else
    /// the id's name), its product from IAPConfigModel (else the key). A product counts as bought when the
    /// inventory holds its item or billing owns it. Buy asks billing; a purchase that succeeds (from billing
    /// or reported by IAPPurchaseDoneSignal) puts the item in the inventory and dispatches
    /// CocoStoreUpdateStateSignal.
    /// </summary>
    public class CocoStoreControl
    {
        [Inject] public ICocoStoreConfigData ConfigData { get; set; }
        [Inject] public IAPConfigModel IAPConfig { get; set; }
        [Inject] public InventoryStateModel Inventory { get; set; }
        [Inject] public IAPPurchaseDoneSignal PurchaseDoneSignal { get; set; }
        [Inject] public CocoStoreUpdateStateSignal UpdateStateSignal { get; set; }

        private static PsdkBillingService s_Billing;
        private static CocoStoreControl s_Listener;

        private readonly HashSet<CocoStoreID> m_Purchased = new HashSet<CocoStoreID>();

        [PostConstruct]
        public void Init()
        {
            ListenToBilling();
            if (PurchaseDoneSignal != null) PurchaseDoneSignal.AddListener(OnPurchaseDone);
        }

        private static PsdkBillingService Billing
        {
            get { return TabTale.Plugins.PSDK.PSDKMgr.Instance.GetBillingService(); }
        }

        private string GetStoreKey(CocoStoreID storeId)
        {
            string key = ConfigData != null ? ConfigData.GetStoreKey(storeId) : null;
            return string.IsNullOrEmpty(key) ? storeId.ToString() : key;
        }

        private string GetIapId(CocoStoreID storeId)
        {
            string key = GetStoreKey(storeId);
            string iapId = IAPConfig != null ? IAPConfig.GetIAPId(key) : null;
            return string.IsNullOrEmpty(iapId) ? key : iapId;
        }

        public bool IsPurchased(CocoStoreID storeId)
        {
            if (storeId == CocoStoreID.None) return false;
            if (m_Purchased.Contains(storeId)) return true;
            if (Inventory != null && Inventory.HasItem(GetStoreKey(storeId))) return true;
            return Billing.IsPurchased(GetIapId(storeId));
        }

        public void Buy(CocoStoreID storeId)
        {
            if (storeId == CocoStoreID.None || IsPurchased(storeId)) return;
            ListenToBilling();
            Billing.Purchase(GetIapId(storeId));
        }

        /// <summary>Records a product as bought: into the inventory, then tells the listeners.</summary>
        public void OnPurchased(CocoStoreID storeId)
        {
            if (storeId == CocoStoreID.None) return;
            m_Purchased.Add(storeId);
            string key = GetStoreKey(storeId);
            if (Inventory != null && !Inventory.HasItem(key)) Inventory.SetQuantity(key, 1);
            if (UpdateStateSignal != null) UpdateStateSignal.Dispatch();
        }

        private void ListenToBilling()
        {
            PsdkBillingService billing = Billing;
            if (s_Billing == billing && s_Listener == this) return;
            if (s_Billing != null && s_Listener != null) s_Billing.onPurchaseResult -= s_Listener.OnBillingResult;
            s_Billing = billing;
            s_Listener = this;
            billing.onPurchaseResult += OnBillingResult;
        }

        private void OnBillingResult(string iapId, PurchaseIAPResultCode result, BillerErrors error)
        {
            Debug.Log("CocoStoreControl: purchase " + iapId + " " + result);
            if (result != PurchaseIAPResultCode.Success) return;
            foreach (CocoStoreID storeId in Enum.GetValues(typeof(CocoStoreID)))
            {
                if (storeId == CocoStoreID.None || GetIapId(storeId) != iapId) continue;
                if (PurchaseDoneSignal != null)
                {
                    PurchaseDoneSignal.Dispatch(new PurchaseIAPResult(new InAppPurchasableItem { id = GetStoreKey(storeId) }, result, error));
                }
                else
                {
                    OnPurchased(storeId);
                }
            }
        }

        private void OnPurchaseDone(PurchaseIAPResult purchase)
        {
            if (purchase == null || purchase.result != PurchaseIAPResultCode.Success || purchase.purchasedItem == null) return;
            foreach (CocoStoreID storeId in Enum.GetValues(typeof(CocoStoreID)))
            {
                if (storeId != CocoStoreID.None && GetStoreKey(storeId) == purchase.purchasedItem.id) OnPurchased(storeId);
            }
        }
    }
}
