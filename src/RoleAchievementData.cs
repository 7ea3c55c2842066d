/// <summary>
/// Holds one GameAchievementData, which Init creates and then initialises.
/// </summary>
public class RoleAchievementData
{
    public GameAchievementData buttonLevelData;

    public RoleAchievementData()
    {
    }

    public void Init()
    {
        buttonLevelData = new GameAchievementData();
        buttonLevelData.Init();
    }
};
