/*
 * Debug popup for a single store item. Create loads the store_skip prefab with no parent, and Init
 * stores the ID and shows its enum name as the title. Start subscribes every child button, and
 * each handled button key destroys the popup after acting. The buy_no key goes through
 * CocoStoreControl.Buy, while buy_yes puts the item straight into the inventory and dispatches a
 * successful purchase signal.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game;
using TabTale;

public class StoreSkipPopup : GameView {

	[SerializeField]
	private Text m_Tittle;
	[Inject]
	public CocoStoreControl m_StoreControl{ get; set; }
	[Inject]
	public   IAPConfigModel m_IAPConfigModel{ get; set; }
	[Inject]
	public  InventoryStateModel m_Inventory{ get; set; }
	[Inject]
	public ICocoStoreConfigData m_ConfigData{ get; set; }
	[Inject]
	public  IAPPurchaseDoneSignal m_PurchaseDoneSignal{ get; set; }

	private CocoStoreID m_StoreID;
	public static StoreSkipPopup Create(CocoStoreID storeID)
	{
		StoreSkipPopup storeSkipPopup = CocoLoad.Instantiate<StoreSkipPopup> ("store_skip", null, CocoLoad.TransStayOption.Non);
		storeSkipPopup.Init(storeID);
		return storeSkipPopup;
	}

	public void Init(CocoStoreID storeID)
	{
		m_StoreID = storeID;
		m_Tittle.text = storeID.ToString ();
	}

	protected override void Start ()
	{
		base.Start ();
		CocoUINormalButton[] buttons = GetComponentsInChildren<CocoUINormalButton> ();
		foreach (CocoUINormalButton button in buttons) {
			button.OnClickEvent += OnButtonClick;
		}
	}

	void OnButtonClick(CocoUINormalButton button)
	{
		if (button.ButtonKey == "buy_no") {
			m_StoreControl.Buy (m_StoreID);
			Destroy (this.gameObject);
		} else if(button.ButtonKey == "buy_yes")
		{
			PurchasedProduct (m_StoreID);
			Destroy (this.gameObject);
		} else if(button.ButtonKey == "buy_close")
		{
			Destroy (this.gameObject); 
		}
	}

	[Inject]
	public CocoGlobalRecordModel globalRecordModel { get; set; }
	string GetStoreKey(CocoStoreID ID , bool DefaultKey=false){

		if (!DefaultKey) {
			return m_ConfigData.GetStoreKey(ID);
		}
		return m_ConfigData.GetStoreKey(ID);
	}
	/// <summary>
	/// Does nothing when the inventory already holds the item's store key. Otherwise it sets that
	/// key's quantity to 1 and announces a Success result whose item id is that key.
	/// </summary>
	void PurchasedProduct(CocoStoreID storeID)
	{
		string costumeId = GetStoreKey (storeID);
		if (m_Inventory.HasItem(costumeId))
			return;
		string iapId = m_IAPConfigModel.GetIAPId(costumeId);

		if (!m_Inventory.HasItem(costumeId)) {
			m_Inventory.SetQuantity(costumeId, 1);
		}



		m_PurchaseDoneSignal.Dispatch(new TabTale.PurchaseIAPResult(new InAppPurchasableItem(){id = costumeId},TabTale.PurchaseIAPResultCode.Success, TabTale.BillerErrors.NO_ERROR));
	}
}
