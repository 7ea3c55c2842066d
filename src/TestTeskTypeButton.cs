/*
 * Acts as a toggle for one task type: each click flips m_InSelect, tinting the image cyan when
 * selected and white otherwise.
 */
using UnityEngine;
using ZenmeNia;
using Game.Task;
using UnityEngine.UI;

public class TestTeskTypeButton : TallenorUINormalButton
{
    public TaskType type;
    public bool m_InSelect = false;
    protected override void OnClick()
    {
        base.OnClick();
        if(!m_InSelect)
        {
            SetSelect();
        }
        else
        {
            SetUnSelect();
        }
    }
    public void SetSelect()
    {
        MainImage.color = Color.cyan;
        m_InSelect = true;
    }

    /// <summary>
    /// The panel's ShowLayer also calls this to clear the previous selection.
    /// </summary>
    public void SetUnSelect()
    {
        MainImage.color = Color.white;
        m_InSelect = false;
    }
}
