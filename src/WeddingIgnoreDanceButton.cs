/*
 * Toggle button: each click flips IsSelect and tints the main image green when selected and white
 * otherwise.
 */
using ZenmeNia;
using UnityEngine;

public class WeddingIgnoreDanceButton : TallenorUINormalButton
{
    private bool m_SelectState;

    protected override void OnClick()
    {
        base.OnClick();

        m_SelectState = !m_SelectState;
        MainImage.color = m_SelectState ? Color.green : Color.white;
    }

    public bool IsSelect { get { return m_SelectState; } }

}
