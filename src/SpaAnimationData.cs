/*
 * Picks the face animations for one character and serves them in a fixed rhythm. The constructor
 * fills a standby list and a pose list from AnimationConfig for either the girl or the boy
 * variant. GetNextAnimData then alternates one pose with two standby picks.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

public class SpaAnimationData : ISceneAnimationData
{
    public List<CCAnimationData> m_basicData;
    public List<CCAnimationData> m_poseData;

    /// <summary>
    /// Calls remaining before the next pose; it starts at 0, so the first call returns a pose.
    /// </summary>
    private int random_count = 0;
    private int oldIndex = -1;
    public SpaAnimationData(bool pIsGirl)
    {
        Debug.LogError("SpaAnimationData : "+ pIsGirl);
        if (pIsGirl)
        {
            InitGirl();
        }
        else {
            InitBoy();
        }
    }

    private void InitGirl() {
        m_basicData = new List<CCAnimationData>() {
            AnimationConfig.FACE_STANDBY_PLAYER01,
        };

        m_poseData = new List<CCAnimationData>() {
            AnimationConfig.FACE_HI_PLAYER01,
            AnimationConfig.FACE_LOOK_PLAYER01,
        };
    }

    private void InitBoy() {
        m_basicData = new List<CCAnimationData>() {
            AnimationConfig.FACE_STANDBY_PLAYER02,
        };

        m_poseData = new List<CCAnimationData>() {
            AnimationConfig.FACE_HI_PLAYER02,
            AnimationConfig.FACE_LOOK_PLAYER02,
        };
    }

    /// <summary>
    /// Sequence: pose, standby, standby, pose, and so on. random_count is set to 2 on a pose and
    /// counted down on each standby pick.
    /// </summary>
    public CCAnimationData GetNextAnimData()
    {
        CCAnimationData pResult;
        int pIndex=0;
        if (random_count <= 0)
        {
            random_count = 2;
            // pIndex is still 0 in this branch, so the first pose entry is returned.
            pResult = m_poseData[pIndex];
        }
        else
        {
            random_count--;

            // Random.Range with int arguments excludes the upper bound, so any standby index can
            // be chosen.
            pIndex = UnityEngine.Random.Range(0, m_basicData.Count);
            pResult = m_basicData[pIndex];
        }
        Debug.LogError("SpaAnimationData GetNextAnimData : "+ pResult.AnimName);
        return pResult;
    }
}
