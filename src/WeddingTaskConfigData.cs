/*
 * Builds task targets that pair an icon path with a target ID, picking shop and item at random
 * unless told which, and turns IDs back into shop numbers. Cake targets use shop_NNN|itemID; DJ,
 * venue and card targets use choose_ IDs that GetTaskID reproduces.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Task;
using Game.Cake;
using TabTale;

public static class WeddingTaskConfigData
{

    public static TaskTargetItem CreateCakeItem()
    {
        CakeConfigData data = new CakeConfigData();
        // Random.Range with ints excludes the upper bound, so the shop is 1, 2 or 3.
        int shopindex = Random.Range(1,4);
        
        List<CakeCategory> cakeCategories = data.GetCategoryList(shopindex);
        CakeCategory tempCategory = cakeCategories.GetRandomItem();
        
        // For Color, the list's first entry is never picked.
        int minIndex = tempCategory == CakeCategory.Color ? 1 : 0;
        
        List<int> itemList = data.GetItemList(shopindex,tempCategory);
        int itemindex = itemList[Random.Range(minIndex,itemList.Count)];
        
        return new TaskTargetItem() { IconName = CakeCategoryExtensions.GetItemImagePath(tempCategory, itemindex), TargetItem = string.Format("shop_{0:D3}|{1}", shopindex ,CakeCategoryExtensions.GetItemID(tempCategory, itemindex))};   
    }
    
    public static TaskTargetItem CreateTargetCakeItem(CakeCategory category, int index)
    {
        int shopindex = Random.Range(1,4);
        // Color targets always use shop 1.
        if(category == CakeCategory.Color) shopindex = 1;
	    
        return new TaskTargetItem() { IconName = CakeCategoryExtensions.GetItemImagePath(category, index), TargetItem = string.Format("shop_{0:D3}|{1}", shopindex ,CakeCategoryExtensions.GetItemID(category, index))};
    }
    
    public static TaskTargetItem CreateDJItem(int targetindex = -1)
    {
        TaskTargetItem item = new TaskTargetItem();
        int index = Random.Range(1,4);
        // The default -1, or any index of zero or below, keeps the random pick; targetindex 3
        // gives choose_dj_03.
        if(targetindex > 0) index = targetindex;
        
        item.IconName = string.Format("choose/ico_dj_{0:D2}",index);
        item.TargetItem = string.Format("choose_dj_{0:D2}",index);
        return item;
    }
    
    public static TaskTargetItem CreateVenueItem(int targetindex = -1)
    {
        TaskTargetItem item = new TaskTargetItem();
        int index = Random.Range(1,4);
        if(targetindex > 0) index = targetindex;
        
        item.IconName = string.Format("choose/ico_vence_{0:D2}",index);
        item.TargetItem = string.Format("choose_vence_{0:D2}",index);
        return item;
    }
    
    public static TaskTargetItem CreateCardItem(int[] cardArray ,int targetindex = -1)
    {
        TaskTargetItem item = new TaskTargetItem();
        // The array is indexed before targetindex is checked, so it must hold at least one entry
        // either way.
        int index = cardArray[Random.Range(0,cardArray.Length)];
        if(targetindex > 0) index = targetindex;

        item.IconName = string.Format("card_tip/card_{0:D2}",index);
        item.TargetItem = string.Format("choose_card_{0:D2}",index);
        return item;
    }
    
    public static int GetShopIndex(string info)
    {
        // Reads the digits between the first underscore and the first bar:
        // shop_002|cakedesign_cake_005 gives start 5, end 8, substring 002 and result 2.
        int startIndex = info.IndexOf("_") + 1;
        int endIndex = info.IndexOf("|");
	    
        return int.Parse(info.Substring(startIndex, endIndex - startIndex));
    }
    
    public static string GetTaskID(TaskType type, int index)
    {
        switch (type)
        {
            case TaskType.DJs: return string.Format("choose_dj_{0:D2}", index);
            case TaskType.ThanksCard: return string.Format("choose_card_{0:D2}", index);
            case TaskType.Venue: return string.Format("choose_vence_{0:D2}", index);
            // Other task types have no choose_ ID and give an empty string.
            default: return string.Empty;
        }
    }
    
    public static string GetTaskCakeID(int shopIndex, CakeCategory category, int index)
    {
        // This is the same format that CreateCakeItem and CreateTargetCakeItem put in TargetItem.
        return string.Format("shop_{0:D3}|{1}", shopIndex, CakeCategoryExtensions.GetItemID(category, index));
    }


}
