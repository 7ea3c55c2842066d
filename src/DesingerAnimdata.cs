/*
 * Supplies the designer's animation sequence. It returns the standby clip a counted number of
 * times, then one clip from either the idle pose list or, while IsMeeting is set, the meeting talk
 * list. IsMeeting is read on every call, so switching it changes which list the next non-standby
 * clip comes from.
 */
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;

public class DesingerAnimdata : ISceneAnimationData
{
    public CCAnimationData m_StandbyData;
    public List<CCAnimationData> m_PoseData;
    public List<CCAnimationData> m_meetPosData;
    public bool IsMeeting;
    private int yawnInterval;
    /// <summary>
    /// Standby plays left before the next pose or talk clip; starts at 2.
    /// </summary>
    private int PlaysNum = 2;

    public DesingerAnimdata()
    {
        InitAnimdata();
    }

    private void InitAnimdata()
    {
        m_StandbyData = AnimationConfig.STANDBY01_DESIGNER;
        m_PoseData = new List<CCAnimationData>()
        {
            AnimationConfig.STANDBY02_DESIGNER,
            AnimationConfig.POSE02_DESIGNER,
            AnimationConfig.POSE03_DESIGNER
        };
        m_meetPosData = new List<CCAnimationData>()
        {
            AnimationConfig.RESPONSE_DESIGNER,
            AnimationConfig.TALK01_DESIGNER,
            AnimationConfig.TALK02_DESIGNER
        };
    }

    public CCAnimationData GetNextAnimData()
    {
        if (PlaysNum > 0)
        {
            PlaysNum--;
            return m_StandbyData;
        }

        if (!IsMeeting)
        {
            if (PlaysNum <= 0)
            {
                // Outside a meeting the next run has 1 or 2 standby plays, since the upper bound
                // is exclusive.
                PlaysNum = Random.Range(1, 3);
                return m_PoseData[Random.Range(0, m_PoseData.Count)];
            }
        }
        else
        {
            if (PlaysNum <= 0)
            {
                // In a meeting, talk clips alternate with a single standby play.
                PlaysNum = 1;
                return m_meetPosData[Random.Range(0, m_meetPosData.Count)];
            }
        }

        return m_StandbyData;
    }

    private CCAnimationData GetMeetingPos()
    {
        CCAnimationData animData = null;
        // Draws again while the pick has POSE01's name and fewer than three picks have been made
        // since that name was last returned.
        do
        {
            animData = m_PoseData[Random.Range(0, m_PoseData.Count)];
        } while (animData.AnimName.Equals(AnimationConfig.POSE01_DESIGNER.AnimName) && yawnInterval < 3);

        yawnInterval++;
        if (animData.AnimName.Equals(AnimationConfig.POSE01_DESIGNER.AnimName))
        {
            // Returning the POSE01 clip resets the count.
            yawnInterval = 0;
        }

        return animData;
    }
}
