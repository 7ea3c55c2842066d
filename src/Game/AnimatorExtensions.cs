/*
 * Animator helpers that find a clip's length by name among the controller's clips. WaitForPlay
 * plays that clip from its start on layer 0 and waits for its length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public static class AnimatorExtensions
	{
		public static IEnumerator WaitForPlay(this Animator _this, string clipName, int layer = 0)
		{
			var time = 0f;
			var controller = _this.runtimeAnimatorController;
			foreach (var clip in controller.animationClips)
			{
				if (clip.name == clipName)
				{
					time = clip.length;
				}
			}

			// If no clip matches the name, the length stays 0, so nothing plays and the coroutine
			// ends at once.
			if(time > 0)
			{
				_this.Play(clipName, 0, 0f);
				yield return new WaitForSeconds(time);
			}
		}
		
		public static float GetClipLength(this Animator _this, string clipName, int layer = 0)
		{
			var time = 0f;
			var controller = _this.runtimeAnimatorController;
			foreach (var clip in controller.animationClips)
			{
				if (clip.name == clipName)
				{
					time = clip.length;
				}
			}

			return time;
		}
	}
}
