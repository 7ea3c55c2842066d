/*
 * Mutable record of the player's level progress: Init sets the starting values, and
 * ResetTaskCreatedNum clears only the task-creation counters.
 */
using UnityEngine;

using ZenmeNia;

public class GameRoleLevelData
{
    public int LevelNum;//假定1级开始
    public int CurLevelCompleteNum;
    public int CurLevelXpNum;
    public int TotalCompleteNum;
    public int CreateTaskNum;
    public int ScoreNum;
    public int CurRank;
    public int StartTaskIndex;
    public bool sendDefaultInfo;
    //初始化函数 负责初始化
    public void Init()
    {
        // sendDefaultInfo is not touched here, so it keeps whatever value it already had.
        LevelNum = 1;
        CurLevelCompleteNum = 0;
        TotalCompleteNum = 0;
        CurLevelXpNum = 0;
        CreateTaskNum = 0;
        ScoreNum = 0;
        CurRank = 50;
        StartTaskIndex = 0;
    }

    /// <summary>
    /// Level, XP, completion counts, score and rank are kept; only the task counter and start index
    /// go back to zero.
    /// </summary>
    public void ResetTaskCreatedNum()
    {
        CreateTaskNum = 0;
        StartTaskIndex = 0;
    }
}
