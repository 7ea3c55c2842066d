using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// A store tile for one product. A click (unless bought) opens the main store for the products the game
    /// sells there, else buys the product.
    /// </summary>
    public class CocoStoreItemButton : CocoUINormalButton
    {
        [SerializeField] private CocoStoreID m_StoreID = CocoStoreID.None;

        [Inject] public CocoStoreControl StoreControl { get; set; }
        [Inject] public CocoGlobalData StoreGlobalData { get; set; }

        public CocoStoreID StoreID
        {
            get { return m_StoreID; }
            set { m_StoreID = value; }
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (StoreControl == null || StoreControl.IsPurchased(m_StoreID)) return;
            if (StoreGlobalData != null && StoreGlobalData.IAPButtonShowMainStore(m_StoreID) && CocoMainController.Instance != null)
            {
                CocoMainController.Instance.ShowMainStorePopup(transform.position, m_StoreID);
            }
            else
            {
                StoreControl.Buy(m_StoreID);
            }
        }
    }
}
