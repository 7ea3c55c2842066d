/*
 * Holds the lock rules for the twelve dance steps of one step type and returns their display
 * order.
 */
using ZenmeNia;
using System.Collections.Generic;

public class StepLockConfigData
{
    /// <summary>
    /// 包含12个
    /// </summary>
    public List<StepLockInfo> lockDataList;
    /// <summary>
    /// Both branches list twelve entries: the first five are typed Non except the third, typed RV,
    /// and steps 6 to 12 are level locks with rising thresholds, 6 to 20 for Classical and 6 to 19
    /// for every other type.
    /// </summary>
    public StepLockConfigData(Game.Wedding.WeddingStepType type)
    {
        if (type == Game.Wedding.WeddingStepType.Classical)
        {
            lockDataList = new List<StepLockInfo>()
            {
                new StepLockInfo(CocoLockType.Non), //1
                new StepLockInfo(CocoLockType.Non), //2
                new StepLockInfo(CocoLockType.RV), //3
                new StepLockInfo(CocoLockType.Non), //4
                new StepLockInfo(CocoLockType.Non), //5
                new StepLockInfo(CocoLockType.Level,6),//6
                new StepLockInfo(CocoLockType.Level,8),//7
                new StepLockInfo(CocoLockType.Level,10),//8
                new StepLockInfo(CocoLockType.Level,12),//9
                new StepLockInfo(CocoLockType.Level,15),//10
                new StepLockInfo(CocoLockType.Level,17),//11
                new StepLockInfo(CocoLockType.Level,20),//12
            };
            return;
        }
        lockDataList = new List<StepLockInfo>()
        {
            new StepLockInfo(CocoLockType.Non), //1
            new StepLockInfo(CocoLockType.Non), //2
            new StepLockInfo(CocoLockType.RV), //3
            new StepLockInfo(CocoLockType.Non), //4
            new StepLockInfo(CocoLockType.Non), //5
            new StepLockInfo(CocoLockType.Level,6),//6
            new StepLockInfo(CocoLockType.Level,7),//7
            new StepLockInfo(CocoLockType.Level,9),//8
            new StepLockInfo(CocoLockType.Level,12),//9
            new StepLockInfo(CocoLockType.Level,13),//10
            new StepLockInfo(CocoLockType.Level,16),//11
            new StepLockInfo(CocoLockType.Level,19),//12
            };
    }
    /// <summary>
    /// Returns 0 to 11 in ascending order whatever roleLevel is; reading lockDataList[i] needs
    /// twelve entries, which both constructor branches supply.
    /// </summary>
    public List<int> GetSortArray(int roleLevel)
    {
        List<int> indexArray = new List<int>();
        List<int> topArray = new List<int>();
        List<int> downArray = new List<int>();
        for (int i = 0; i < 12; i++)
        {
            var data = lockDataList[i];
            indexArray.Add(i);
        }
        return indexArray;
    }
}
