/*
 * Toggles a test panel of task-type buttons. The first click shows the panel and clears every
 * selection. The next click collects the types of the selected buttons, passes them to
 * OnClickAction when at least one is selected, and hides the panel. The label reads "Create Task"
 * in red while the panel is open and "Select Task" in dark grey once it is closed.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using System.Collections.Generic;
using Game.Task;
using System;

public class TestTaskCreateButton : TallenorUINormalButton
{
    [SerializeField]
    private Transform m_Root;
    [SerializeField]
    private Text m_Info;

    private List<TestTeskTypeButton> m_TypeButtonList;
    private bool m_InCreat = false;

    public Action<List<TaskType>> OnClickAction;
    protected override void Start()
    { 
        base.Start();
        // Passing true includes inactive children, so buttons under a hidden panel are still
        // found.
        m_TypeButtonList = new List<TestTeskTypeButton>(m_Root.GetComponentsInChildren<TestTeskTypeButton>(true));
    }

    public void ShowLayer()
    {
        m_InCreat = true;
        m_Root.gameObject.SetActive(true);
        foreach(var item in m_TypeButtonList)
        {
            item.SetUnSelect();
        }
    }
    public void HideLayer()
    {
        m_InCreat = false;
        m_Root.gameObject.SetActive(false);
    }
    protected override void OnClick()
    {
        base.OnClick();
        if(m_InCreat)
        {
            List<TaskType> result = new List<TaskType>();
            foreach(var item in m_TypeButtonList)
            {
                if (item.m_InSelect)
                {
                    result.Add(item.type);
                }
            }
            if(result.Count>0)
            {
                if(OnClickAction!=null)
                {
                    OnClickAction(result);
                }
            }

            m_Info.color = new Color32(50, 50, 50, 255);
            m_Info.text = "Select Task";
            HideLayer();
        }
        else
        {
            ShowLayer();
            m_Info.color = Color.red;
            m_Info.text = "Create Task";
        }
    }
}
