/*
 * Shows a target item's image in a tip view and switches a completion marker on or off.
 * CreateTaskTip instantiates the tip from the given prefab, or by the name "taskTipitem" when the
 * prefab is null, then fills it through UpdateTip. The tip listens for item-use and cancel
 * signals: a use whose item equals the tip's target item turns the marker on, and a cancel with
 * the same target item turns it off. The signals are injected, so listeners are attached in
 * AddListeners and detached in RemoveListeners.
 */
using ZenmeNia;
using Game.Task;
using TabTale;
using UnityEngine;

public class TaskTip : GameView
{
    [SerializeField]
    private GameObject _completeTip;
    [SerializeField]
    private WantitemTip _itemTip;
    private TaskTargetItem _targetItemData;
    private TaskType _type;
    [Inject]
    public UseItemSignal UseItemSignal { get; set; }
    [Inject]
    public CancelTargetItemSignal CancelTargetItemSignal { get; set; }

    override protected void AddListeners()
    {
        base.AddListeners();
        UseItemSignal.AddListener(OnUseItem);
        CancelTargetItemSignal.AddListener(OnCancelItem);
    }

    override protected void RemoveListeners()
    {
        base.RemoveListeners();
        UseItemSignal.RemoveListener(OnUseItem);
        CancelTargetItemSignal.RemoveListener(OnCancelItem);
    }

    public static TaskTip CreateTaskTip(GameObject prefabs, Transform parent, TaskType type, TaskTargetItem data)
    {
        TaskTip tip;
        if (prefabs != null)
        {
            tip = TallenorLoad.InstantiateOrCreate<TaskTip>(prefabs,parent, TallenorLoad.TransStayOption.Non);
        }
        else
        {
            tip = TallenorLoad.InstantiateOrCreate<TaskTip>("taskTipitem", parent, TallenorLoad.TransStayOption.Non);
        }
        tip.UpdateTip(type, data);
        return tip;
    }

    /// <summary>
    /// Until UpdateTip sets a target, _targetItemData is null and use signals are ignored; the task
    /// type argument is not compared.
    /// </summary>
    private void OnUseItem(TaskType type, string item)
    {
        if (_targetItemData == null)
            return;

        if (!TabTale.StringExtensions.IsNullOrEmpty(_targetItemData.TargetItem) && _targetItemData.TargetItem.Equals(item))
        {
            _completeTip.SetActive(true);
        }
    }

    private void OnCancelItem(TaskTargetItem item)
    {
        if (_targetItemData != null && _targetItemData.TargetItem.Equals(item.TargetItem))
        {
            _completeTip.SetActive(false);
        }
    }

    private void UpdateTip(TaskType type,TaskTargetItem item)
    {
        _type = type;
        _targetItemData = item;
        _itemTip.SetImage(item);
        // The marker starts in the state given by the item's Complete flag.
        _completeTip.SetActive(item.Complete);
    }
}
