/*
 * Holds the saved role and guide data, named GameRoleState: customer role lists by key, the
 * player's name, and the first-time guide's progress and tracking flags.
 */
using System.Collections.Generic;
using TabTale;
using Game.FTUE;

/// <summary>The saved record behind GameRoleStateModel: the customers' roles, the player's name and the guide progress.</summary>
public class GameRoleStateData : IStateData
{
    public Dictionary<string, List<GameRoleDB>> CustomersDictionary = new Dictionary<string, List<GameRoleDB>>();
    public string MianRoleName = "You";
    public bool IsFtueFinished;
    public bool IsIntroFinished;
    public FtueStep FtueCurStep = FtueStep.Non;
    public bool IsDuItemHaveTracked;
    public bool IsDuBoyItemTracked;
    public bool IsDuGenderTracked;
    public bool IsMuGenderTracked;
    public bool IsWeddingPhotoGuided;
    public bool IsGuessingGuided;
    public int HaveGuideCount;
    public int DDNAGuideTotal;

    public string GetStateName()
    {
        return "GameRoleState";
    }

    /// <summary>
    /// Resets only the guide's progress; the name, customers, intro flag and the Du/Mu tracking
    /// flags keep their values.
    /// </summary>
    public void ResetGuideData()
    {
        IsFtueFinished = false;
        FtueCurStep = FtueStep.Non;
        IsWeddingPhotoGuided = false;
        IsGuessingGuided = false;
        HaveGuideCount = 0;
        DDNAGuideTotal = 0;
    }
}
