/*
 * Holds a list of leaderboard role rank entries and a last-leave-time string.
 */
using System.Collections.Generic;
using Game.Rank;

public class RankData
{
    public List<GLDLeaderboardRoleRankData> items;
    public string LastLeaveTime;
}
