/*
 * A card button whose lock state is driven by a level lock. Locked clicks go to the lock state
 * instead of the click callback.
 */
using UnityEngine;
using ZenmeNia;
using Game;

public class WeddingCardItem : CocoUIDataButton<WeddingCardItem, int> {

    [SerializeField]
    private DancerButtonState m_ButtonState;
    [SerializeField]
    private GameObject m_Selected;

    public DancerButtonState ButtonState {
        get { return m_ButtonState; }
    }

    public void InitState(CocoDressStateModel stateModel, int lockLevel) {
        // The item id and analytics key are "card_" plus ButtonData padded to three digits. For
        // example, 7 gives "card_007". The lock level is passed in by the caller.
        CocoLockableItemData itemData = new CocoLockableItemData() {
            itemId = string.Format("card_{0:D3}", ButtonData),
            flurryKey = string.Format("card_{0:D3}", ButtonData),
            storeProductId = CocoStoreID.DanceMoves,
            lockType = CocoLockType.Level,
            level = lockLevel
        };
        m_ButtonState.InitState(itemData, stateModel);
    }

    public void SetSelectState(bool selectEnable) {
        m_Selected.SetActive(selectEnable);
    }

    protected override void OnClick() {
        if (audioPlayType == AudioPlayType.Click)
            PlayTapSound();

        // A locked card hands the click to its lock state and stops, so the picker never sees a
        // locked selection.
        if (m_ButtonState.IsLocked) {
            m_ButtonState.Work();
            return;
        }

        if (OnClickAction != null)
            OnClickAction(this);
    }

}
