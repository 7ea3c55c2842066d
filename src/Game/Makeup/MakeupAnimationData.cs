/*
 * Supplies the idle clip sequence for a role in the makeup scene. Each GetNextAnimData call
 * returns either the standby clip or a random pose, and a counter spaces the poses out. The
 * constructor picks the male or female clip set, with Female as the default.
 */
using System.Collections.Generic;
using ZenmeNia;
using Game.Dressup;
using UnityEngine;

namespace Game.Makeup
{
    public class MakeupAnimationData : ISceneAnimationData
    {
        private CCAnimationData _standbyData;

        // 存储所有pose动画
        private List<CCAnimationData> _poseData;

        /// <summary>
        /// True after SetEnableSwitch(false); while it is set, every call returns standby.
        /// </summary>
        private bool back = false;

        /// <summary>
        /// Counts the standby calls left before the next pose. Starting at 1: call 1 gives standby,
        /// call 2 gives a pose and resets the counter to 2, calls 3 and 4 give standby, and call 5
        /// gives a pose.
        /// </summary>
        private int PlaysNum = 1;

        // 构造函数
        public MakeupAnimationData(RoleGender gender = RoleGender.Female)
        {
            if (gender == RoleGender.Male)
            {
                _standbyData = AnimationConfig.FACE_STANDBY_PLAYER02;
                _poseData = new List<CCAnimationData>
                {
                    AnimationConfig.FACE_LOOK_PLAYER02,
                    AnimationConfig.FACE_HI_PLAYER02,
                    AnimationConfig.FACE_SEE_PLAYER02,
                    AnimationConfig.FACE_SING_PLAYER02
                };
            }
            else
            {
                _standbyData = AnimationConfig.FACE_STANDBY_PLAYER01;
                _poseData = new List<CCAnimationData>
                {
                    AnimationConfig.FACE_LOOK_PLAYER01,
                    AnimationConfig.FACE_HI_PLAYER01,
                    AnimationConfig.FACE_SING_PLAYER01,
                    AnimationConfig.FACE_SEE_PLAYER01
                };
            }
        }

        public CCAnimationData GetNextAnimData()
        {
            if (back)
            {
                return _standbyData;
            }

            if (PlaysNum > 0)
            {
                PlaysNum--;
                return _standbyData;
            }

            if (PlaysNum <= 0)
            {
                PlaysNum = 2;
                // Random.Range with ints excludes the upper bound, so any of the four poses can be
                // picked.
                return _poseData[Random.Range(0, _poseData.Count)];
            }

            return _standbyData;
        }

        public void HavePlayedPoseData()
        {
            // Called after an externally played clip, so two standby clips come before the next
            // pose.
            PlaysNum = 2;
        }

        public void SetEnableSwitch(bool OnOff)
        {
            back = !OnOff;
        }
    }
}
