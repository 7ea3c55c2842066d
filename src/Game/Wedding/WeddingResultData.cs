/*
 * Holds the outcome of a finished wedding: the role name, both head-icon textures, saved
 * background and card data, card paths, the task system it was scored from, and a flag saying
 * whether the result still needs to be shown. The two methods walk the same task list but count it
 * differently, and both hand the final numbers to WeddingResultGLD.
 */
using System;
using UnityEngine;

namespace Game.Wedding
{
	public class WeddingResultData
	{
		public string roleName;
		public Texture2D HeadIcon_Boy;
		public Texture2D HeadIcon_Girl;
		public WeddingShootSaveData bgData;
		public CardTextureSaveData cardData;
		public Task.TaskSystem taskData;
		public bool weddingFinishedEnable;

		public string cardBigPath;
		public string cardSmallPath;

		/// <summary>
		/// Destroys the head-icon textures and nulls the fields, so a repeated call skips what is
		/// already gone.
		/// </summary>
		public void ClearAssets()
		{
			if(HeadIcon_Boy != null)
			{
				GameObject.Destroy(HeadIcon_Boy);
				HeadIcon_Boy = null;
			}
			if(HeadIcon_Girl != null)
			{
				GameObject.Destroy(HeadIcon_Girl);
				HeadIcon_Girl = null;
			}
		}

		public int GetResultScore()
		{
			int score = 0;
			// Only completed items score. An item without targets scores once as complete;
			// otherwise each target scores by its own Complete flag.
			foreach (Task.TaskItem item in taskData.TaskItemsList)
            {
				if (item.TaskCompleteState)
                {
					if (item.TaskTargetItems.Count <= 0)
					{
						score += WeddingResultGLD.GetScore(item.TaskType, true);
					}
					else
					{
						foreach (Task.TaskTargetItem subItem in item.TaskTargetItems)
						{
							score += WeddingResultGLD.GetScore(item.TaskType, subItem.Complete);
						}
					}
				}
            }
			return score;
		}

		public WeddingResultType GetResultType()
		{
			int count = taskData.GetTaskCount();
			int complete = 0;
			foreach (Task.TaskItem item in taskData.TaskItemsList)
			{
				// Unlike GetResultScore, completed targets count even when their item is not
				// complete; the total comes from GetTaskCount.
				if (item.TaskTargetItems.Count <= 0)
				{
					if (item.TaskCompleteState)
					{
						complete++;
					}
				}
				else
				{
					foreach (Task.TaskTargetItem subItem in item.TaskTargetItems)
					{
						if (subItem.Complete)
						{
							complete++;
						}
					}
				}
			}
			return WeddingResultGLD.GetResultType(count, complete);
		}
	}
}
