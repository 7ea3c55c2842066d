/*
 * Keeps a list of unique strings. The constructor leaves the list null, so Init must run before
 * AddItem, Contains or count are used. AddItem returns false and adds nothing for a duplicate.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GameAchievementData
{
    public List<string> m_DataList = null;

    public GameAchievementData()
    {
    }

    public void Init()
    {
        m_DataList = new List<string>();
    }

    public bool AddItem(string item)
    {
        if (m_DataList.Contains(item))
            return false;

        m_DataList.Add(item);
        return true;
    }

    public bool Contains(string item)
    {
        return m_DataList.Contains(item);
    }

    public int count
    {
        get
        {
            return m_DataList.Count;
        }
    }
}
