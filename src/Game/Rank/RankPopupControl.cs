/*
 * Builds the rank popup's rows and refreshes the player's saved rank. Init turns the player's
 * score into a rank through ScheduleManager and saves it only on a change. It dispatches
 * RankUIUpdateSignal, inserts the player's row among a copy of the saved rivals, trims the list
 * and spawns one rankItem per row.
 */
using System.Collections.Generic;
using Game.Rank;
using Game.SaveModule;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The rank popup: the rivals as RankSaveModule keeps them (highest score first) with the player's
    /// row (RoleId "main") placed at ScheduleManager.getRank of the player's score, 50 rows at most.
    /// Opening it takes that rank as the player's CurRank, saves it and tells the HUD. The player's
    /// name and the profile button open the name popup.
    /// </summary>
    public class RankPopupControl : CocoGenericPopupBase
    {
        public const string PopupPath = "Rank";
        public const string MainRoleId = "main";
        public const int MaxRows = 50;

        [SerializeField]
        private Transform _grid;
        [SerializeField]
        private RankProfileButton _profileButton;

        [Inject]
        public RankSaveModule RankSaveModule { get; set; }
        [Inject]
        public GameSaveModule GameSaveModule { get; set; }
        [Inject]
        public ScheduleManager ScheduleManager { get; set; }
        [Inject]
        public RankUIUpdateSignal RankUIUpdateSignal { get; set; }

        private readonly List<RankItemControl> _items = new List<RankItemControl>();

        public List<RankItemControl> Items { get { return _items; } }

        public static RankPopupControl Create()
        {
            return CocoMainController.ShowPopup<RankPopupControl>(PopupPath);
        }

        protected override void Init()
        {
            base.Init();
            GameRoleLevelData levelData = GameSaveModule.LevelData;
            int mainRank = ScheduleManager.getRank(levelData.ScoreNum);
            // Saves only when the rank changed, so reopening the popup with the same score writes
            // nothing.
            if (levelData.CurRank != mainRank)
            {
                levelData.CurRank = mainRank;
                GameSaveModule.SaveState();
            }
            RankUIUpdateSignal.Dispatch();

            GLDLeaderboardRoleRankData mainData = new GLDLeaderboardRoleRankData
            {
                RoleId = MainRoleId,
                Ranking = mainRank,
                InitScore = levelData.ScoreNum,
                Level = levelData.LevelNum,
            };

            // Copies the saved list so inserting the player's row leaves RankSaveModule's data
            // unchanged.
            List<GLDLeaderboardRoleRankData> rows = new List<GLDLeaderboardRoleRankData>(RankSaveModule.RankData.items);
            // Rank 1 inserts at index 0, and a rank past the end is clamped to append: rank 40
            // with 20 rivals lands at index 20 and shows as row 21.
            rows.Insert(Mathf.Min(mainRank - 1, rows.Count), mainData);
            if (rows.Count > MaxRows)
            {
                // A player ranked below MaxRows falls in the removed range, so the popup then
                // shows no row for the player.
                rows.RemoveRange(MaxRows, rows.Count - MaxRows);
            }

            // Rows go under the popup's own transform when no grid is set.
            Transform grid = _grid != null ? _grid : transform;
            for (int i = 0; i < rows.Count; i++)
            {
                RankItemControl item = CocoLoad.InstantiateOrCreate<RankItemControl>("rankItem", grid, CocoLoad.TransStayOption.Non);
                // The displayed position is the index plus one, not the stored Ranking, so rivals
                // below the player shift down by one.
                item.SetData(rows[i], i + 1);
                _items.Add(item);
            }

            if (_profileButton != null)
            {
                _profileButton.OnClickAction = RoleNameSetPopupView.Create;
            }
        }

        protected override void OnButtonClickWithButtonName(string buttonName)
        {
            if (buttonName == "nameEdit")
            {
                RoleNameSetPopupView.Create();
                return;
            }
            base.OnButtonClickWithButtonName(buttonName);
        }
    }
}
