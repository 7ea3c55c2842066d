/*
 * Shows a task entry with a lock tip while the store item tied to its task type is unpurchased.
 * The lock is re-checked after Init and again each time the store-state signal fires. The signal
 * is removed before the base teardown.
 */
using ZenmeNia;
using Game;
using Game.Task;
using UnityEngine;

public class BounsTaskElement : TaskElement
{
    [Inject]
    public TallenorStoreUpdateStateSignal updateStateSignal { get; set; }
    [Inject]
    public GameGlobalData GameGlobalData { get; set; }
    [SerializeField]
    private GameObject _lockTip;
    private bool isLock;
    public bool IsLock
    {
        get
        {
            return isLock;
        }
        set
        {
            isLock = value;
            _lockTip.SetActive(value);
        }
    }
    protected override void AddListeners()
    {
        base.AddListeners();
        updateStateSignal.AddListener(UpdateLockState);
    }
    protected override void RemoveListeners()
    {
        updateStateSignal.RemoveListener(UpdateLockState);
        base.RemoveListeners();
    }
    protected override void Init(TaskItem iteminfo)
    {
        base.Init(iteminfo);
        UpdateLockState();
    }

    private void UpdateLockState()
    {
        IsLock = TaskIsLock(_taskItemInfo.TaskType);
    }
    private bool TaskIsLock(Game.Task.TaskType type)
    {
        // A task with no related store id is never locked. Otherwise it stays locked until
        // GameGlobalData reports that id purchased.
        if (type.taskRelatedStoreId() != TallenorStoreID.None)
        {
            return !GameGlobalData.IsPurchased(type.taskRelatedStoreId());
        }
        return false;
    }
}
