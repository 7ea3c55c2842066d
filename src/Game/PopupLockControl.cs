using System;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Lock shown over a pack that is not bought: its unlock button opens the mini store of
    /// OpenMiniStoreID; closing it tells onClose.
    /// </summary>
    public class PopupLockControl : CocoGenericPopupBase
    {
        public CocoStoreID OpenMiniStoreID;

        public Action onClose;

        protected override void OnButtonClickWithButtonName(string buttonName)
        {
            if (buttonName == "unlock" || buttonName == "buy")
            {
                CocoMainController.ShowPopup<CocoGenericPopupBase>(CocoStoreKey.MiniStorePopupPath, TabTale.IModalMaskType.Masked, CocoAudioID.None, "MiniStore");
                return;
            }
            base.OnButtonClickWithButtonName(buttonName);
        }

        protected override void ClosePopup()
        {
            base.ClosePopup();
            if (onClose != null)
            {
                onClose();
            }
        }
    }
}
