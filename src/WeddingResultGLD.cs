/*
 * Static scoring rules for the wedding result: a per-target score by task type, and a rating
 * chosen from the task total and the completed count.
 */
using System.Collections.Generic;
using Game.Task;
using UnityEngine;

public class WeddingResultGLD
{
	public static int GetScore (TaskType type, bool complete)
	{
		// Spa, Spa_boy and Cake give 25 when complete and 10 otherwise, and every other type gives
		// 10 or 5; e.g. a completed Cake target scores 25.
		switch (type) {
		case TaskType.Spa:
		case TaskType.Spa_boy:
		case TaskType.Cake:
			return complete ? 25 : 10;
		default:
			return complete ? 10 : 5;
		}
	}

	public static WeddingResultType GetResultType (int total, int complete)
	{
        
		Debug.LogError (complete + "---------" + total);
		// Totals outside 1..5 and negative complete counts yield Good. Each list has total+1
		// entries and complete is capped at the last one; e.g. total 3 with complete 2 gives
		// Excellent, and total 2 with complete 7 uses index 2, Amazing.
		if (total < 1 || total > 5) {
			return WeddingResultType.Good;
		}
		Dictionary<int, List<WeddingResultType>> table = new Dictionary<int, List<WeddingResultType>> () {
			{1,new List<WeddingResultType> () {WeddingResultType.Good,WeddingResultType.Excellent}},
			{2,new List<WeddingResultType> () {WeddingResultType.Good,WeddingResultType.Excellent,WeddingResultType.Amazing}},
			{3,new List<WeddingResultType> () {WeddingResultType.Good,WeddingResultType.Great,WeddingResultType.Excellent,WeddingResultType.Amazing}},
			{4,new List<WeddingResultType> () {WeddingResultType.Good,WeddingResultType.Good,WeddingResultType.Great,WeddingResultType.Excellent,WeddingResultType.Amazing}},
			{5,new List<WeddingResultType> () {WeddingResultType.Good,WeddingResultType.Good,WeddingResultType.Great,WeddingResultType.Great,WeddingResultType.Excellent,WeddingResultType.Amazing}}
		};
        
		List<WeddingResultType> typeList = table [total];
		if (complete < 0) {
			return WeddingResultType.Good;
		}
		int index = Mathf.Min (complete, typeList.Count - 1);
		return typeList [index];
	}
}
