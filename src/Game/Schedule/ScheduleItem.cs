/*
 * Builds and refreshes one day card of the schedule calendar. Create instantiates the card, and
 * Init adds a MissionItem for each task and a BannerItem for each banner BannerConfig gives for
 * that day. The owner then calls SetState or UpdateItem with the current day number, which
 * restyles the card and passes the state on to each mission. After that, UpdateChilerenUI plays
 * the pending completion animations one by one, and ResetButton enables the mission buttons on the
 * current day only.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ZenmeNia;
using System.Collections.Generic;
using Game.Task;

namespace Game.Schedule
{
    public class ScheduleItem : MonoBehaviour
    {

        [SerializeField]
        private Text _title;
        [SerializeField]
        private Transform _missionGrid;
        [SerializeField]
        private Transform _bannerGrid;
        [SerializeField]
        private Image _bgImage;
        [SerializeField]
        private Image _titleBg;
        [SerializeField]
        private GameObject _todadyTip;
        [SerializeField]
        private Transform _stickGroup;

        /// <summary>
        /// Public anchor that other code can use to place a particle effect when a new day starts.
        /// </summary>
        [SerializeField]
        public Transform ParticlePosForNewDay;

        /// <summary>
        /// Stays null when BannerConfig has no banners for this day, and PlayBannerUnlockEffect
        /// checks for that null.
        /// </summary>
        List<BannerData> bannerDatas;

        ScheduleElement _itemData;
        int _itemDayNum;
        List<MissionItem> _missionItems;
        CalendarSate _curstate;

        float _totalHeight = 492;
        /// <summary>
        /// Shared with MissionItem so that the day title and the task names use the same two
        /// colours.
        /// </summary>
        public static Color ForceColor = new Color(13f/255f,63f/255f,71f/255f);
        public static Color OtherColor = new Color(113f/255f,108f/255f,79f/255f);
        List<BannerItem> _bennerList = new List<BannerItem>();

        public static ScheduleItem Create(ScheduleElement itemData, Transform parent)
        {
            var item = CocoLoad.InstantiateOrCreate<ScheduleItem>("scheduleItem", parent, CocoLoad.TransStayOption.Non);
            item.Init(itemData);
            return item;
        }

        private void Init(ScheduleElement itemData)
        {
            _missionItems = new List<MissionItem>();
            _itemData = itemData;
            _itemDayNum = _itemData.DayNum;
            _title.text = string.Format("Day {0}", _itemDayNum);
            // Without a link, no MissionItem objects are made, so _missionItems stays empty and
            // later state changes and resets touch no missions.
            if (!_itemData.HaveLink)
            {
                Debug.LogError("------ link error");
            }
            else
            {
                foreach (var taskItem in itemData.CustomsTask)
                {
                    var item = MissionItem.Create(taskItem, _missionGrid);
                    _missionItems.Add(item);
                }
            }
            bannerDatas = Singleton<BannerConfig>.GetInstance().GetBannerDatas(_itemDayNum);
            if (bannerDatas != null)
            {
                foreach (var item in bannerDatas)
                {
                    var banner = BannerItem.Create(item, _bannerGrid);
                    _bennerList.Add(banner);
                }
                // The banner grid moves up to 77 when there are three banners and three or fewer
                // tasks, and down to -4 when there are two banners and five or more tasks. Every
                // other mix keeps the grid's position from the prefab.
                if (bannerDatas.Count == 3 && itemData.CustomsTask.Count <=3)
                {
                    _bannerGrid.transform.SetLocal_Y(77f);
                }
                if (bannerDatas.Count == 2 && itemData.CustomsTask.Count >= 5)
                {
                    _bannerGrid.transform.SetLocal_Y(-4f);
                }

            }

            // Picks one of four stick decorations in turn: day 1 gives 0, day 4 gives 3, day 5
            // wraps to 0 and day 6 to 1. Day 0 or below is clamped to index 0. _stickGroup needs
            // at least four children.
            int stickIndex =  Mathf.Max(0, _itemDayNum-1) % 4;          
            _stickGroup.GetChild(stickIndex).gameObject.SetActive(true);

        }

        public void SetState(int curDaynum)
        {
            var curCalendarState = CalendarSate.None;
            // Days before the current one count as Previously and later days as Future. For
            // example, with curDaynum 3, card 2 is Previously, card 3 is Current and card 4 is
            // Future.
            if (curDaynum > _itemDayNum)
            {
                curCalendarState = CalendarSate.Previously;
            }
            else if (curDaynum == _itemDayNum)
            {
                curCalendarState = CalendarSate.Current;
            }
            else
            {
                curCalendarState = CalendarSate.Future;
            }

            // Returns early when the state has not changed, so sprites and mission UI are not set
            // again on every call.
            if (curCalendarState == _curstate)
            {
                return;
            }

            _curstate = curCalendarState;
            if (_curstate == CalendarSate.Current)
            {
                CocoSprite.SetSprite(_bgImage, "UI/paper_blue", false);
                CocoSprite.SetSprite(_titleBg, "UI/paper_title_blue", true);
                _todadyTip.SetActive(true);
                _title.color = ForceColor;
            }
            else
            {
                CocoSprite.SetSprite(_bgImage, "UI/paper_yellow", false);
                CocoSprite.SetSprite(_titleBg, "UI/paper_title_yellow", true);
                _todadyTip.SetActive(false);
                _title.color = OtherColor;
            }

            foreach (var item in _missionItems)
            {
                item.SetMissonUI(_curstate);
            }

        }

        /// <summary>
        /// The fireworks play whenever this is called while the card is current, even when SetState
        /// returned early because the state was unchanged.
        /// </summary>
        public void UpdateItem(int curDaynum)
        {
            SetState(curDaynum);
            if (_curstate == CalendarSate.Current)
            {
                PlayBannerUnlockEffect();
            }
        }

        /// <summary>
        /// Coroutine that waits 0.6 seconds only after a mission that really played its completion
        /// animation, so animations follow one another and missions with nothing to show add no
        /// delay.
        /// </summary>
        public IEnumerator UpdateChilerenUI()
        {
            foreach (var item in _missionItems)
            {
                if (item.UpdateUI())
                {
                    yield return new WaitForSeconds(0.6f);
                }
            }
        }

        public void PlayBannerUnlockEffect()
        {
            if (bannerDatas != null)
            {
                CocoLoad.Instantiate("schedule_newbanner_fireworks", _bannerGrid, CocoLoad.TransStayOption.Non);
            }
        }

        /// <summary>
        /// Buttons only become clickable on today's card. Other cards keep the buttons that
        /// MissionItem.Init disabled.
        /// </summary>
        public void ResetButton()
        {
            if (_curstate != CalendarSate.Current)
            {
                return;
            }
            foreach (var item in _missionItems)
            {
                item.ResetButton();
            }
        }
    }
}
