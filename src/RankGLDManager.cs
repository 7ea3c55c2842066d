/*
 * Simulates offline progress for the NPC leaderboard entries. When the schedule signal fires on
 * day 4 or later, the hours since the saved leave time decide how many entries near the main
 * role's rank gain score. The list is then re-sorted and saved. Unregistering stamps the leave
 * time that the next update measures from.
 */
using System.Collections.Generic;
using Game.Rank;
using UnityEngine;
using TabTale;
using System;
using Game;

public class RankGLDManager : GameView
{
	[Inject]
	public Game.SaveModule.GameSaveModule GameSaveModule { get; set; }
	[Inject]
	public RankSaveModule RankSaveModule { get; set; }
	[Inject]
	public Game.Task.ScheduleUpdateSignal ScheduleUpdateSignal { get; set; }

	protected override void AddListeners()
	{
		base.AddListeners();
		ScheduleUpdateSignal.AddListener(OnScheduleUpdate);
	}

	protected override void RemoveListeners()
	{
		ScheduleUpdateSignal.RemoveListener(OnScheduleUpdate);
		base.RemoveListeners();
	}

	protected override void Start()
	{
		base.Start();
	}

	void OnScheduleUpdate()
	{
		int dayNum = GameSaveModule.ScheduleData.CurDayNum;
		if (dayNum >= 4)
		{
			Init();
			Debug.LogError($" --------- Npc Ranking Data Update! curDayNum:{dayNum}");
		}
		else
		{
			Debug.LogError($" --------- Not Yet Update Npc Ranking ! curDayNum:{dayNum}");
		}
	}

	void Init()
	{
		if (RankSaveModule.RankData.LastLeaveTime.IsNullOrEmpty()) { return; }
		int _curRank = GameSaveModule.LevelData.CurRank;

		DateTime _lastLeaveTime = CCTool.StringConverToDateTime(RankSaveModule.RankData.LastLeaveTime);
		// A leave time in the future skips the update; only whole elapsed hours are kept.
		if (_lastLeaveTime > DateTime.Now) { return; }
		int _leaveHours = (int)(DateTime.Now - _lastLeaveTime).TotalHours;
		UpgradeRankData(_leaveHours, _curRank);
	}

	void UpgradeRankData(int leaveHours, int mainRoleRank)
	{
		// One entry plus one per 18 hours away, rounded, at most 5. For 40 hours, 40/18 ≈ 2.2
		// rounds to 2, so 3 entries change. Mathf.Round sends .5 to the even integer, so 9 hours
		// gives 1.
		int changeNum = Mathf.Min(5, 1 + (int)Mathf.Round((float)(leaveHours) / 18));

		RangeInt updateRoleRangeInt;	
		updateRoleRangeInt = new RangeInt();
		updateRoleRangeInt.length = 24;
		// A 24-slot window starting 12 above the main role's rank and never below 1; a window that
		// would pass 50 starts at 25 instead. Rank 30 gives indices 18 to 41, and rank 40 gives 25
		// to 48.
		updateRoleRangeInt.start = Mathf.Max(1, mainRoleRank - 12);
		if (updateRoleRangeInt.start + updateRoleRangeInt.length > 50){
			updateRoleRangeInt.start = 25;
		}

		List<int> enableChangeIndexList = new List<int> ();
		for (int i = 0; i < updateRoleRangeInt.length; i++) {
			enableChangeIndexList.Add (updateRoleRangeInt.start + i);	
		}
		List<int> changeIndexList = new List<int> ();
		// Redraws until an unused index comes up, so the picked indices are distinct; at most 5
		// are needed from 24 slots.
		for (int i = 0; i < changeNum; i++) {
			int index = 0;
			do {
				index = enableChangeIndexList.GetRandomItem ();
			} while(changeIndexList.Contains (index));
			changeIndexList.Add (index);
		}

		var items = RankSaveModule.RankData.items;
		foreach (int index in changeIndexList)
		{
			if (index < 0 || index >= items.Count) { continue; }
			int curScore = items[index].InitScore;
			int changeScore = ChageScoreNum (items[index].Level);
			int targetScore = curScore + changeScore;
			items[index].InitScore = Math.Min (targetScore, 3000);
			items[index].Level = Math.Min (Singleton<LevelGLDData>.GetInstance ().GetRealLevel (items[index].InitScore), 20);
			TaskDebug.Log(index + "----------" + targetScore);
		}

		items.Sort((x, y) => -x.InitScore.CompareTo(y.InitScore));

		RankSaveModule.SaveState();
	}

	/// <summary>
	/// Adds 10 per simulated mission, a count from 2 up to the level's mission total inclusive,
	/// then shifts the result by -5, 0 or +5. A total of 6 with 4 missions and a +5 shift gives 45.
	/// </summary>
	private int ChageScoreNum(int curLevel)
	{
		DaylInfo _missionInfo = Singleton<LevelGLDData>.GetInstance().GetRelevantLevelInfo(curLevel);
		int _missionTotalCount = _missionInfo.MissionTotal();
		int _missionCount = UnityEngine.Random.Range(2, _missionTotalCount + 1);
		return _missionCount * 10 + UnityEngine.Random.Range(-1, 2)*5;
	}

	protected override void OnUnRegister()
	{
		base.OnUnRegister();
		RankSaveModule.RankData.LastLeaveTime = CCTool.RecordCurTime();
		RankSaveModule.SaveState();
	}
}
