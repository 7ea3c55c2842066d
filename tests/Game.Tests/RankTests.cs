using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Rank;
using Game.SaveModule;
using Game.Task;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;
using static Game.Tests.SceneHost;

namespace Game.Tests
{
    public class RankTests : IDisposable
    {
        public void Dispose()
        {
            CheckNoEngineExceptions();
        }

        private static List<GLDLeaderboardRoleRankData> Rivals()
        {
            return GameHost.Get<RankSaveModule>().RankData.items;
        }

        // Rule: the rivals come from gld/gld_leadboard_npcdata: 50 rows, highest score first.
        [Fact]
        public void Rivals_LoadedFromData()
        {
            GameHost.Boot();
            List<GLDLeaderboardRoleRankData> rivals = Rivals();
            Assert.Equal(50, rivals.Count);
            Assert.Equal("Emma", rivals[0].RoleId);
            Assert.True(rivals.Zip(rivals.Skip(1), (a, b) => a.InitScore >= b.InitScore).All(x => x));
            Assert.True(File.Exists(StateModel<RankStateData>.StatePath("RankStateData")));
        }

        // J15: a Player run leaves its leave time as it quits; on the next start a schedule update raises rivals'
        // scores by the hours away, sorts and saves; the popup lists them with the player's row ("You" on a new
        // game) at getRank and takes that rank.
        [Fact]
        public void Leaderboard_UpdatesRivals_PopupPlacesPlayer()
        {
            GameHost.Clean();
            Program.Main(new[] { "5" });
            Assert.Matches("\"LastLeaveTime\":\"[^\"]+\"", File.ReadAllText(StateModel<RankStateData>.StatePath("RankStateData")));
            GameHost.Restart();
            GameSaveModule save = GameHost.Get<GameSaveModule>();
            int before = Rivals().Sum(r => r.InitScore);
            save.ScheduleData.CurDayNum = 4;
            GameHost.Get<ScheduleUpdateSignal>().Dispatch();
            Assert.True(Rivals().Sum(r => r.InitScore) > before);
            Assert.True(Rivals().Zip(Rivals().Skip(1), (a, b) => a.InitScore >= b.InitScore).All(x => x));
            Assert.Contains("\"InitScore\":" + Rivals()[30].InitScore, File.ReadAllText(StateModel<RankStateData>.StatePath("RankStateData")));

            RankPrefabs();
            save.LevelData.ScoreNum = Rivals()[9].InitScore - 1; // just below the 10th rival
            int expected = 1 + Rivals().Count(r => r.InitScore > save.LevelData.ScoreNum);
            int uiUpdates = 0;
            GameHost.Get<RankUIUpdateSignal>().AddListener(() => uiUpdates++);
            RankPopupControl popup = RankPopupControl.Create();
            EngineLoop.RunFrames(2);
            Assert.Equal(50, popup.Items.Count);
            Assert.Equal(expected, save.LevelData.CurRank);
            Assert.Equal(1, uiUpdates);
            RankItemControl mine = popup.Items[expected - 1];
            Assert.True(mine.isMainData);
            Assert.Equal("You", Get<Text>(mine, "_roleName").text);
            Assert.Equal(Rivals()[expected - 1].RoleId, Get<Text>(popup.Items[expected], "_roleName").text);
            Assert.Equal((expected + 1).ToString(), Get<Text>(popup.Items[expected], "_rankText").text);

            // The rank is now the saved one: a schedule update no longer asks for the rank popup.
            int rankUpdates = 0;
            GameHost.Get<RankUpdateSignal>().AddListener(() => rankUpdates++);
            GameHost.Get<ScheduleManager>().UpdateSchedule();
            Assert.Equal(0, rankUpdates);
        }

        // Rule: rivals change only from day 4, only inside the 24-row window around the player
        // (rank 50: rows 25..48), at most 3000 points.
        [Fact]
        public void RivalUpdate_WindowDayAndCap()
        {
            GameHost.Boot();
            GameSaveModule save = GameHost.Get<GameSaveModule>();
            RankSaveModule rank = GameHost.Get<RankSaveModule>();
            rank.RankData.LastLeaveTime = DateTime.Now.AddHours(-80).ToString("yyyy-MM-dd HH:mm:ss");
            List<GLDLeaderboardRoleRankData> rows = Rivals();
            for (int i = 25; i < 49; i++) rows[i].InitScore = 2995;
            var old = rows.Select((r, i) => (row: r, index: i, score: r.InitScore)).ToList();

            save.ScheduleData.CurDayNum = 3;
            GameHost.Get<ScheduleUpdateSignal>().Dispatch();
            Assert.All(old, o => Assert.Equal(o.score, o.row.InitScore));

            save.ScheduleData.CurDayNum = 4;
            GameHost.Get<ScheduleUpdateSignal>().Dispatch();
            var changed = old.Where(o => o.row.InitScore != o.score).ToList();
            Assert.Equal(5, changed.Count); // 80 hours away: 1 + round(80/18), capped at 5
            Assert.All(changed, o => Assert.InRange(o.index, 25, 48));
            Assert.All(changed, o => Assert.Equal(3000, o.row.InitScore));
            Assert.All(changed, o => Assert.Equal(20, o.row.Level));
        }

        // Rule: getRank at the list's ends: above every rival is 1, below the last is capped at 50.
        [Fact]
        public void GetRank_Ends()
        {
            GameHost.Boot();
            ScheduleManager schedule = GameHost.Get<ScheduleManager>();
            Assert.Equal(1, schedule.getRank(Rivals()[0].InitScore));
            Assert.Equal(2, schedule.getRank(Rivals()[0].InitScore - 1));
            Assert.Equal(50, schedule.getRank(0));
        }

        // J16: the name popup saves the name and renames the player's rank row.
        [Fact]
        public void NamePopup_SavesName_RenamesRankRow()
        {
            GameHost.Boot();
            RankPrefabs();
            RankPopupControl rank = RankPopupControl.Create();
            EngineLoop.RunFrames(2);
            RankItemControl mine = rank.Items.Single(i => i.isMainData);

            Click(Get<RankProfileButton>(rank, "_profileButton"));
            EngineLoop.RunFrames(2);
            RoleNameSetPopupView popup = UnityEngine.Object.FindObjectOfType<RoleNameSetPopupView>();
            Assert.NotNull(popup);
            var closed = new List<string>();
            GameHost.Get<TallenorPopupClosedSignal>().AddListener(closed.Add);
            Get<InputField>(popup, "_inputFieldName").text = "Alice";
            Click(popup.transform.Find("saveName").GetComponent<CocoUINormalButton>());
            EngineLoop.RunFrames(5);

            Assert.Equal("Alice", Get<Text>(mine, "_roleName").text);
            Assert.Equal(new[] { "nameEdit" }, closed);
            Assert.False(popup);
            GameHost.Restart();
            Assert.Equal("Alice", GameHost.Get<GameRoleStateModel>().MainRoleName);
        }
    }
}
