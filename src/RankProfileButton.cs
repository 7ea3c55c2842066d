/*
 * Button that runs its assignable callback on click and does nothing when none is set.
 */
using ZenmeNia;
using UnityEngine;

public class RankProfileButton : TallenorUINormalButton
{
    public System.Action OnClickAction;

    protected override void OnClick()
    {
        if (OnClickAction != null)
        {
            OnClickAction();
        }
    }
}
