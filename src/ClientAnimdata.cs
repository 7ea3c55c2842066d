/*
 * Supplies a client character's animation sequence: runs of the standby clip broken by a single
 * pose clip. Girls get one look pose and men one talk pose.
 */
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;

public class ClientAnimData : ISceneAnimationData
{
    public CCAnimationData m_StandbyData;
    public List<CCAnimationData> m_PoseData;
    /// <summary>
    /// Standby plays left before the next pose; starts at 2.
    /// </summary>
    private int PlaysNum = 2;

    public ClientAnimData(bool isgirl)
    {
        InitAnimdata(isgirl);
    }

    private void InitAnimdata(bool isgirl)
    {
        if (isgirl)
        {
            m_StandbyData = AnimationConfig.STANDBY_CLIENT01;
            m_PoseData = new List<CCAnimationData>()
            {
                AnimationConfig.LOOK_CLIENT01
            };
        }
        else
        {
            m_StandbyData = AnimationConfig.MAN_STANDBY_CLIENT;
            m_PoseData = new List<CCAnimationData>()
            {
                AnimationConfig.MAN_TALK_CLIENT
            };
        }
    }

    public CCAnimationData GetNextAnimData()
    {
        // Example from the start: calls 1 and 2 return standby, and call 3 returns a pose and
        // resets the counter.
        if (PlaysNum > 0)
        {
            PlaysNum--;
            return m_StandbyData;
        }

        if (PlaysNum <= 0)
        {
            // Integer Random.Range excludes its upper bound, so each later run has 2 or 3 standby
            // plays.
            PlaysNum = Random.Range(2, 4);
            return m_PoseData[Random.Range(0, m_PoseData.Count)];
        }

        return m_StandbyData;
    }
}
