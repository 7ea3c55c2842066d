/*
 * A plain button that carries an item tag and passes itself to OnClickAction after the base click
 * handling.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ZenmeNia;

public class WeddingSelectItemButton : CocoUINormalButton {

    [SerializeField]
    private GameItemTag m_Tag;
    public Action<WeddingSelectItemButton> OnClickAction;
    public GameItemTag ItemTag {
        get { return m_Tag; }
    }

    protected override void OnClick() {
        base.OnClick();
        if (OnClickAction != null)
            OnClickAction(this);
    }

}
