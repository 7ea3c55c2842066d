/*
 * Declares two signals, one carrying whether the girl role was chosen and one for returning to the
 * normal state. SpaGuide shows every guide icon, then hides those whose indices are listed.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using ZenmeNia;
using strange.extensions.signal.impl;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CocoDebug;

public class SelectRoleSignal : Signal<bool>
{

}

public class NormalStateSignal : Signal
{

}

public class SpaGuide : MonoBehaviour
{
    [SerializeField]
    List<GameObject> m_Icons;


    /// <summary>
    /// A null list leaves the icons as they were, and each listed value indexes m_Icons directly.
    /// </summary>
    public void InitState(List<int> list)
    {
        if (null==list)
        {
            return;
        }

        foreach (var item in m_Icons)
        {
            item.SetActive(true);
        }

        foreach (var item in list)
        {
            m_Icons[item].SetActive(false);
        }

    }

    
}
