/*
 * Debug panel, active only in debug store mode, whose buttons set the result and skip-dance modes
 * that WeddingDanceControl checks. Scene buttons under the UI root act as a single-choice group in
 * which tapping the selected button clears it. Both click handlers then invoke OnClickAction.
 */
using System;
using ZenmeNia;
using UnityEngine;

public class WeddingTest : MonoBehaviour
{
    [SerializeField]
    Transform m_UIRoot;
    [SerializeField]
    WeddintTestSceneButton m_ResultButton;
    [SerializeField]
    WeddintTestSceneButton m_SkipDanceButton;

    WeddintTestSceneButton m_SelectButton;
    public WeddintTestSceneButton SelectButton
    {
        get
        {
            return m_SelectButton;
        }
    }

    public bool InResultMode
    {
        get
        {
            return m_ResultButton.InSelect;
        }
    }

    bool m_InSkipDance;
    public bool InSkipDanceMode
    {
        get
        {
            return m_InSkipDance;
        }
    }

    public Action OnClickAction;

    void Start()
    {
        var buttons = m_UIRoot.GetComponentsInChildren<WeddintTestSceneButton>();

        foreach (var button in buttons)
        {
            button.OnClickAction = OnButtonClick;
        }

        // Assigned after the loop, so it replaces any group handler the loop gave this button. Its
        // toggling changes only its own selection, not InSkipDanceMode.
        m_SkipDanceButton.OnClickAction = OnSwitchClick;

        gameObject.SetActive(CocoDebugSettingsData.Instance.IsDebugStoreMode);
    }

    void OnButtonClick(WeddintTestSceneButton button)
    {
        if (button == null)
            return;

        if (button == m_SelectButton && m_SelectButton != null)
        {
            m_SelectButton.SetUnScelec();
            m_SelectButton = null;
            m_InSkipDance = false;
            return;
        }

        if (m_SelectButton != null)
            m_SelectButton.SetUnScelec();

        m_SelectButton = button;
        m_SelectButton.SetSelected();

        // Selecting any button other than the result button turns skip-dance on; selecting the
        // result button leaves the flag as it was.
        if (m_SelectButton != m_ResultButton)
        {
            m_InSkipDance = true;
        }

        if (OnClickAction != null)
            OnClickAction();
    }

    void OnSwitchClick(WeddintTestSceneButton button)
    {
        if (button.InSelect)
        {
            button.SetUnScelec();
        }
        else
        {
            button.SetSelected();
        }

        if (OnClickAction != null)
            OnClickAction();
    }
}
