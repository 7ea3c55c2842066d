/*
 * Stores the list of saved card records shown in the album.
 */
using System.Collections.Generic;

public class CardSaveData
{
    public List<CardItemData> cardDataList;

    public CardSaveData()
    {
        
    }

    /// <summary>
    /// Must run before AddItemData, since the constructor leaves the list null.
    /// </summary>
    public void Init()
    {
        cardDataList = new List<CardItemData>();
    }

    public void AddItemData(CardItemData ItemData)
    {
        // Null entries are dropped.
        if (ItemData != null)
        {
            cardDataList.Add(ItemData);
        }
    }
}
