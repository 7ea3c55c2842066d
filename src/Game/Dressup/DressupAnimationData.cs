/*
 * Picks the next clip for a dress-up character's idle loop. It alternates standby clips with a
 * random pose from a three-clip set chosen by gender. PlaysNum starts at 1, so calls return
 * standby, pose, standby, standby, pose, and so on. HavePlayedPoseData restarts the two-standby
 * wait, and SetEnableSwitch(false) keeps the loop on standby only.
 */
using System.Collections.Generic;

namespace Game.Dressup
{
	public class DressupAnimationData :ISceneAnimationData
	{
		private CCAnimationData _standbyData;
		private List<CCAnimationData> _poseData;
		/// <summary>
		/// Standby clips still owed before the next pose. Starting at 1 puts the first pose on the
		/// second call.
		/// </summary>
		private int PlaysNum = 1;
		private bool back = false;

		public DressupAnimationData (RoleGender gender = RoleGender.Female)
		{
			if (gender == RoleGender.Male) {
				_standbyData = AnimationConfig.COMMON_STANDBY_PLAYER02;
				_poseData = new List<CCAnimationData>{
					AnimationConfig.DU_BOTTOM_PLAYER02,
					AnimationConfig.DU_SHOES_PLAYER02,
					AnimationConfig.DU_TOP_PLAYER02
				};
			} else {
				_standbyData = AnimationConfig.COMMON_STANDBY_PLAYER01;
				_poseData = new List<CCAnimationData>{
					AnimationConfig.DU_BOTTOM_PLAYER01,
					AnimationConfig.DU_HEAD_PLAYER01,
					AnimationConfig.DU_TOP_PLAYER01
				};
			}

		}
		#region 实现切换动作的接口
		/// <summary>
		/// 添加到循环中，确定下一个动作播放
		/// </summary>
		/// <returns>The next animation.</returns>
		public CCAnimationData GetNextAnimData()
		{
			if (back) {
				return _standbyData;
			}
			if (PlaysNum > 0) {
				PlaysNum--;
				return _standbyData;
			}
			if (PlaysNum <= 0) {
				PlaysNum = 2;
				// Random.Range with int bounds excludes the maximum, so any of the three poses can
				// be picked.
				return _poseData [UnityEngine.Random.Range (0, _poseData.Count)];
			}
			return _standbyData;
		}
		public void HavePlayedPoseData()
		{
			PlaysNum = 2;
		}

		public void SetEnableSwitch(bool OnOff)
		{
			this.back = !OnOff;
		}

		#endregion

	}
}
