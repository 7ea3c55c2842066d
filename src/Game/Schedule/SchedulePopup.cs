using System.Collections;
using System.Collections.Generic;
using Game.Task;
using UnityEngine;
using ZenmeNia;

namespace Game.Schedule
{
    /// <summary>
    /// The calendar popup ("Schedule"): one day card per day of the current cycle, then the end tip
    /// naming the first day after it. Today's card plays its new-banner effect when the schedule has
    /// just moved on a day, the just-finished missions are ticked one after another, and then today's
    /// appointments are enabled; tapping one sends MeetingSignal, and the popup closes for the meeting.
    /// </summary>
    public class SchedulePopup : CocoGenericPopupBase
    {
        /// <summary>The open calendar, or null; the map does not queue a second one while it is set.</summary>
        public static SchedulePopup Instane { get; private set; }

        [SerializeField]
        private Transform _dayGrid;
        [SerializeField]
        private ScheduleEndTip _endTip;

        [Inject]
        public ScheduleManager ScheduleManager { get; set; }
        [Inject]
        public MeetingSignal MeetingSignal { get; set; }

        private readonly List<ScheduleItem> _items = new List<ScheduleItem>();
        private ScheduleItem _today;

        public List<ScheduleItem> Items { get { return _items; } }

        protected override void Awake()
        {
            Instane = this;
            base.Awake();
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            MeetingSignal.AddListener(OnMeeting);
        }

        protected override void RemoveListeners()
        {
            MeetingSignal.RemoveListener(OnMeeting);
            base.RemoveListeners();
        }

        protected override void OnDestroy()
        {
            if (Instane == this) Instane = null;
            base.OnDestroy();
        }

        protected override void Init()
        {
            base.Init();
            ScheduleData data = ScheduleManager.ScheduleData;
            Transform grid = _dayGrid != null ? _dayGrid : transform;
            foreach (ScheduleElement element in data.ScheduleElements)
            {
                ScheduleItem item = ScheduleItem.Create(element, grid);
                item.SetState(data.CurDayNum);
                _items.Add(item);
                if (element.DayNum == data.CurDayNum) _today = item;
            }

            if (_endTip != null)
            {
                _endTip.transform.SetAsLastSibling();
                _endTip.Init(data.EndDay);
            }
        }

        protected override void OnShowFinished()
        {
            base.OnShowFinished();
            StartCoroutine(ShowToday());
        }

        private IEnumerator ShowToday()
        {
            if (_today != null && ScheduleManager.ScheduleState == ScheduleSate.UpdateDay)
            {
                _today.UpdateItem(ScheduleManager.ScheduleData.CurDayNum);
            }
            foreach (ScheduleItem item in _items)
            {
                yield return StartCoroutine(item.UpdateChilerenUI());
            }
            foreach (ScheduleItem item in _items)
            {
                item.ResetButton();
            }
            ScheduleManager.ResetSchedule();
        }

        private void OnMeeting(TaskSystem task)
        {
            ClosePopup();
        }
    }
}
