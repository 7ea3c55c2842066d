/*
 * Fills a scroll grid with one clickable album item per saved card, pads it with "empty"
 * placeholders up to a minimum of six cells, and widens the grid to fit. Clicking an item hands
 * its card data to the shared CardImageControl, which enlarges it. The back button closes that
 * enlarged card first, before the popup's own back handling runs.
 */
using System;
using System.Collections.Generic;
using ZenmeNia;
using Game.SaveModule;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class AlbumPopupControl : TallenorGenericPopupBase
{
    [SerializeField] private GridLayoutGroup _itemRoot;
    [SerializeField] private CardImageControl _cardImageControl;
    /// <summary>
    /// Fewest cells the grid shows; missing ones are filled with placeholders.
    /// </summary>
    private int _minNum = 6;

    [Inject] public GameSaveModule GameSaveModule { get; set; }

    protected override void Init()
    {
        base.Init();
        initUI();
    }


    private void initUI()
    {
        List<CardItemData> cardItemDataList = GameSaveModule.CardData.cardDataList;
        int totalNum = Math.Max(cardItemDataList.Count, _minNum);
        // One-based position passed to each created item.
        int i = 1;
        foreach (var data in cardItemDataList)
        {
            AlbumItem item = AlbumItem.CreateItem(data, _itemRoot.transform, i);
            item.OnClickEvent = ShowCard;
            i++;
        }

        // Adds one placeholder per missing cell, e.g. 2 cards give 6 - 2 = 4 placeholders, while 8
        // cards give none.
        for (var j = totalNum - cardItemDataList.Count; j > 0; j--)
        {
            TallenorLoad.InstantiateOrCreate("empty", _itemRoot.transform);
        }

        // Half the cell count, rounded up: 6 cells give n = 3 and width 3 cells plus 2 gaps; 7
        // cells give n = 4.
        int n = (totalNum + 1) / 2;
        float width = n * _itemRoot.cellSize.x + (n - 1) * _itemRoot.spacing.x;
        _itemRoot.GetComponent<RectTransform>().SetWidth(width);
        _itemRoot.transform.SetLocal_X(10000);
    }

    private void ShowCard(CardItemData data, GameObject target)
    {
        _cardImageControl.Show(data, target);
    }

    protected override bool OnBackButtonPress()
    {
        // An open card takes the press and the base handler is skipped.
        if (_cardImageControl.ShowCard)
        {
            _cardImageControl.Close();
            return true;
        }

        return base.OnBackButtonPress();
    }
}
