/*
 * Popup that closes on a back press and reports the back button as clicked, unless touch input is
 * disabled.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

public class CommonGenericPopup : TallenorGenericPopupBase
{
    public TallenorUINormalButton backButton;

    protected override bool OnBackButtonPress()
    {
        if (!m_MainController.TouchEnable)
        {
            return true;
        }

        CloseBtnClick();
        uiButtonClickSignal.Dispatch(backButton);
        return true;
    }
}
