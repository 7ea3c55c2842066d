/*
 * In debug store mode, takes over the click on an unpurchased store item so that clicking it opens
 * a StoreSkipPopup for that item.
 */
using UnityEngine;
using strange.extensions.mediation.api;
using Game;
using UnityEngine.UI;
using ZenmeNia;
using UnityEngine.EventSystems;
using TabTale;

public class GameStoreItemButton : GameView,IPointerClickHandler {

	private CocoStoreID m_StoreID;

	[Inject]
	public CocoStoreControl storeControl { get; set; }
	protected override void Start ()
	{
		base.Start ();
		CocoStoreItemButton storeItem = GetComponent<CocoStoreItemButton> ();
		if (!CocoDebugSettingsData.Instance.IsDebugStoreMode||storeItem==null||storeControl.IsPurchased(storeItem.StoreID)) {
			// Removes only this component, which leaves the regular store button in charge when
			// debug mode is off, the item component is missing or the item is already bought.
			Destroy (this);
			return;
		}
		m_StoreID = storeItem.StoreID;
		storeItem.handleClick = false;
	}

	public void OnPointerClick (PointerEventData eventData)
	{

		StoreSkipPopup.Create (m_StoreID);
	}
}
