using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One day's row of the level table (LevelGLDData): how many missions of each level the day makes,
/// the chance of rewarded-video items, and the weights of the normal task types.
/// </summary>
public class DaylInfo
{
    public int[] PerMissionNum;
    public int RVprobability;
    public List<int> TaskWeight;

    public DaylInfo(int taskNum, int[] perMissionNum, int levelXp, int rvProbability, List<int> taskWeight)
    {
        PerMissionNum = perMissionNum;
        RVprobability = rvProbability;
        TaskWeight = taskWeight;
    }

    /// <summary>All the missions the day makes.</summary>
    public int MissionTotal()
    {
        return PerMissionNum.Sum();
    }
}
