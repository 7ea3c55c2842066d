/*
 * Translates per-item digit keys into CocoLockType values, and uses them to pick which dress item
 * ids of a role and category have a given lock type. GetTargetTypeDressItemsList turns the task's
 * role type into a config key and reads that role's items for the category from the
 * CocoAssetControl config. It then asks GetItemLockType for each item's order. GetItemLockType and
 * GetMakeupItemLockType both end in LockTypeAnalysis, which reads one character of a key string at
 * the given index. The class keeps no fields; it holds only constants and static methods.
 */
using Game.Task;
using System.Collections.Generic;

public class DressupItemLockTypeTool
{
    #region BrideLockKey

    /// <summary>
    /// 0 -> 內置常駐
    /// 1 -> 等級解鎖
    /// 2 -> RV解鎖
    /// 3 -> IAP解鎖
    /// 0 -> 內置常駐
    /// 1 -> 等級解鎖
    /// 2 -> RV解鎖
    /// 3 -> IAP解鎖。
    /// </summary>
    private const string KEY_BRIDE_DRESS        = "012230103231010301123012203121310132011203321132";
    /// <summary>
    /// Each key is read by position: the character at index order is the lock code for the item
    /// with that order, with the 0 to 3 meanings listed above, and an order past the string's end
    /// reads as Non.
    /// </summary>
    private const string KEY_BRIDE_VEIL         = "01223032320201330102011223312131";
    private const string KEY_BRIDE_SHOES        = "01223032303001333102010223312131";
    private const string KEY_BRIDE_EARRINGS     = "112231323212323131";
    private const string KEY_BRIDE_NECKLACE     = "112231323212323131";
    private const string KEY_BRIDE_HAIR         = "1131322321";

    #endregion BrideLockKey


    #region BridesmaidsLockKey

    /// <summary>
    /// 0 -> 內置常駐
    /// 1 -> 等級解鎖
    /// 2 -> RV解鎖
    /// 3 -> IAP解鎖
    /// 0 -> 內置常駐
    /// 1 -> 等級解鎖
    /// 2 -> RV解鎖
    /// 3 -> IAP解鎖。
    /// </summary>
    private const string KEY_BRIDESMAIDS_DRESS = "012230003230010301020112003121300032010203320032";
    private const string KEY_BRIDESMAIDSE_FLOWERS = "112231323";
    private const string KEY_BRIDESMAIDSE_SHOES = "01223032313201333122310223312121";
    private const string KEY_BRIDESMAIDS_EARRINGS = "012201323212303131";
    private const string KEY_BRIDESMAIDS_NECKLACE = "012201323212303131";

    #endregion BridesmaidsLockKey

    #region GroomLockKey

    /// <summary>
    /// 0 -> 內置常駐
    /// 1 -> 等級解鎖
    /// 2 -> RV解鎖
    /// 3 -> IAP解鎖
    /// 0 -> 內置常駐
    /// 1 -> 等級解鎖
    /// 2 -> RV解鎖
    /// 3 -> IAP解鎖。
    /// </summary>
    private const string KEY_GROOM_JACKET = "01223131323201232101310223312131";
    private const string KEY_GROOM_SHIRT  = "01223130323201232101310223312131";
    private const string KEY_GROOM_TIE    = "01223131323011232101312223312131";
    private const string KEY_GROOM_PANTS  = "01223131323010232101312223312131";
    private const string KEY_GROOM_SHOES  = "01223131323011232101312223312131";
    private const string KEY_GROOM_HAIR   = "1131322321";

    #endregion GroomLockKey


    #region GroomsmenLockKey

    /// <summary>
    /// 0 -> 內置常駐
    /// 1 -> 等級解鎖
    /// 2 -> RV解鎖
    /// 3 -> IAP解鎖
    /// 0 -> 內置常駐
    /// 1 -> 等級解鎖
    /// 2 -> RV解鎖
    /// 3 -> IAP解鎖。
    /// </summary>
    private const string KEY_GROOMSMEN_JACKET = "01223132323201232113330223312132";
    private const string KEY_GROOMSMEN_SHIRT  = "01223132323201232113330223312132";
    private const string KEY_GROOMSMEN_TIE    = "01223132323201032213330223312132";
    private const string KEY_GROOMSMEN_PANTS  = "01223132323201132213331223312132";
    private const string KEY_GROOMSMEN_SHOES  = "01223132323201032213330223312132";

    #endregion GroomsmenLockKey

    #region TraditionalBride
    /// <summary>
    /// 0 -> 內置常駐
    /// 1 -> 等級解鎖
    /// 2 -> RV解鎖
    /// 3 -> IAP解鎖
    /// 0 -> 內置常駐
    /// 1 -> 等級解鎖
    /// 2 -> RV解鎖
    /// 3 -> IAP解鎖。
    /// </summary>
    private const string KEY_TRADITIONARY_18 = "023320032203320032";
    private const string KEY_TRADITIONARY_32 = "02332003220332003202332003220332";
    /// <summary>
    /// GetItemLockType reads every dress item's code from this key, so changing one character
    /// changes the lock type of the item whose order equals that index.
    /// </summary>
    private const string KEY_TRADITIONARY_48 = "030303030303030303030303030303030303030303030303";

    /// <summary>
    /// 0 -> 內置常駐
    /// 1 -> 等級解鎖
    /// 2 -> RV解鎖
    /// 3 -> IAP解鎖
    /// 0 -> 內置常駐
    /// 1 -> 等級解鎖
    /// 2 -> RV解鎖
    /// 3 -> IAP解鎖。
    /// </summary>
    private const string KEY_TRADITIONARY_10 = "0303030303";
    /// <summary>
    /// GetMakeupItemLockType reads from this key in both of its branches.
    /// </summary>
    private const string KEY_TRADITIONARY_Beard = "0303030303";
    #endregion

    public static List<string> GetTargetTypeDressItemsList(TaskType roleType,string category, ZenmeNia.CocoLockType targeType)
    {
        // Every switch branch overwrites this starting value except Bridesmaids with a category
        // other than "dress", which keeps "girl".
        var key = "girl";

        switch (roleType)
        {
            // Only the dress category has its own bridesmaid config key; every other bridesmaid
            // category reads the items under "girl".
            case TaskType.Bridesmaids:                
                if(category == "dress")
                {
                    key = "bridemaids";
                }                
                break;
            case TaskType.BridalSaloon:
                key = "girl";
                break;
            case TaskType.BestMan:
            case TaskType.GroomSaloon:
                key = "boy";
                break;
            default:
                key = "girl";
                break;
        }

        ZenmeNia.CocoAssetControl coco = ZenmeNia.CocoRoot.GetInstance<ZenmeNia.CocoAssetControl>(null);
        var holder = coco.ConfigHolder;
        // The same key selects both the role dress holder and the scene inside it, so the config
        // needs a matching entry at both levels.
        var dressColt = holder.GetRoleDressHolder(key).GetSceneHolder(key);
        Dictionary<string, List<ZenmeNia.CocoRoleDressItemHolder>> category_dressItemDic = dressColt.CategoryItemHolderDic;

        // The Dictionary indexer throws KeyNotFoundException when the category is absent; it does
        // not return an empty list.
        var roleDressitemList = category_dressItemDic[category];
        var retItemsList = new List<string>();
        for(int i = 0; i < roleDressitemList.Count; i++)
        {
            // The lock type comes from the item's configured order, not from its position i in the
            // list, so two items with the same order get the same lock type.
            var locktype = GetItemLockType(roleType, category, roleDressitemList[i].order);
            if(locktype == targeType)
            {
                // Ids keep the config list's order, and the result is an empty list when no item
                // matches.
                retItemsList.Add(roleDressitemList[i].id);
            }
        }

        return retItemsList;
    }

    /// <summary>
    /// 拿道具帶來的LockType
    /// </summary>
    /// <param name="roleType">Role type.</param>
    /// <param name="category">Category.</param>
    /// <param name="order">Order.</param>
    public static ZenmeNia.CocoLockType GetItemLockType(TaskType roleType,string category, int order)
    {
        // Only order affects the result: roleType and category are not read, so every role and
        // category shares this key.
        return LockTypeAnalysis(KEY_TRADITIONARY_48, order);
    }

    /// <summary>
    /// The flag chooses between two branches that read the same key, so it does not change the
    /// result.
    /// </summary>
    public static ZenmeNia.CocoLockType GetMakeupItemLockType(int index,bool isDefaulSelectType = false)
    {   
        if (isDefaulSelectType)
        {
            return LockTypeAnalysis(KEY_TRADITIONARY_Beard, index);
        }
        else
        {
            return LockTypeAnalysis(KEY_TRADITIONARY_Beard, index);
        }
    }

    /// <summary>
    /// Maps the digit at index order of targetKey to a lock type. For a 10-character key, order 9
    /// reads the last character, while order 10 or -1 returns Non without throwing.
    /// </summary>
    private static ZenmeNia.CocoLockType LockTypeAnalysis(string targetKey,int order)
    {
        if (order > targetKey.Length - 1 || order < 0)
        {
            return ZenmeNia.CocoLockType.Non;
        }

        var key_string = targetKey.Substring(order, 1);
        // int.Parse throws FormatException on a non-digit character; digits 4 to 9 parse but fall
        // to default and become Non.
        switch (int.Parse(key_string))
        {
            case 0:
                return ZenmeNia.CocoLockType.Non;
            case 1:
                return ZenmeNia.CocoLockType.Level;
            case 2:
                return ZenmeNia.CocoLockType.RV;
            case 3:
                return ZenmeNia.CocoLockType.IAP;
            default:
                return ZenmeNia.CocoLockType.Non;
        }
    }
}
