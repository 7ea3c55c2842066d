/*
 * Builds one row for a TaskSystem entry. It fills in the customer name, heart bonus and envelope
 * sprite, and adds up to three wanted-item tips to the grid. CreateItem instantiates the row and
 * runs InitUI before storing the click callback, which the meet button invokes later.
 */
using ZenmeNia;
using Game;
using Game.Task;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TaskSystemItemControl : MonoBehaviour
{
    [SerializeField]
    private Image _envelope;
    [SerializeField]
    private Text _customName;
    [SerializeField]
    private Text _addHeartNum;
    [SerializeField]
    private GameUINormalButton _meetButton;
    [SerializeField]
    private Transform _grid;
    private TaskSystem _itemInfo;
    public TaskSystem ItemInfo { get { return _itemInfo; } }
    private System.Action<TaskSystem> OnmeetButtonClick;
    private int _maxTipsNum = 3;
    public static TaskSystemItemControl CreateItem(Transform parent, TaskSystem itemInfo, System.Action<TaskSystem> clickCallback)
    {
        TaskSystemItemControl item = TallenorLoad.InstantiateOrCreate<TaskSystemItemControl>("TaskSystemItem", parent);
        item._itemInfo = itemInfo;
        item.InitUI();
        item.OnmeetButtonClick = clickCallback;
        return item;
    }
    private void InitUI()
    {
        _customName.text = _itemInfo.CustomerKey;
        _addHeartNum.text = string.Format("+{0}",_itemInfo.AddHeardNum);
        // The d2 format zero-pads, so envelope index 7 loads envelope_07.
        _envelope.SetSprite(string.Format("envelope_{0:d2}", _itemInfo.EnvelopeIndex), false);
        // At most _maxTipsNum slots are shown, and with more items the last slot becomes a count
        // tip for the rest. For 5 items, slots 0 and 1 show images and slot 2 shows "+3" (5 - 3 +
        // 1).
        int num = Math.Min(_itemInfo.TaskItemsList.Count, _maxTipsNum);
        bool extraItem = _itemInfo.TaskItemsList.Count > _maxTipsNum;

        for (int i = 0; i < num; i++)
        {
            if (i == num - 1 && extraItem)
            {
                WantItemNumTip item = TallenorLoad.InstantiateOrCreate<WantItemNumTip>("taskItemextra", _grid);
                item.SetNum(_itemInfo.TaskItemsList.Count - _maxTipsNum + 1);
            }
            else
            {
                WantitemTip item = TallenorLoad.InstantiateOrCreate<WantitemTip>("taskItem", _grid);
                item.SetImage(_itemInfo.TaskItemsList[i]);
            }
        }
        _meetButton.handleEvents = true;
        _meetButton.handleClick = true;
        _meetButton.targetEvent.AddListener(MeetingButtonClick);
    }
    private void MeetingButtonClick()
    {
        // A row made outside CreateItem has no callback, so clicks do nothing.
        if (OnmeetButtonClick != null)
        {
            OnmeetButtonClick.Invoke(_itemInfo);
        }
    }
}
