/*
 * Boot-journey tests: each test starts the game through GameHost and reads the bound modules back
 * with GameHost.Get to check what the start left behind. The tests cover the modules bound and the
 * cover page entered, progress kept across GameHost.Restart with no new missions made, the
 * scripted first missions, the weighted draw of task types, and the schedule's day and cycle
 * counters. Restart is what gives the second-start cases: values set before it must come back from
 * the saved state. Several tests end by requiring that EngineLoop recorded no exception while the
 * game ran.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.SaveModule;
using Game.Task;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class BootTests
    {
        /// <summary>
        /// Keeps the order of the current day's customer keys, so two calls can be compared list to
        /// list across a restart.
        /// </summary>
        private static List<string> TodayKeys()
        {
            return GameHost.Get<ScheduleManager>().GetCurDayMission().Select(task => task.CustomerKey).ToList();
        }

        [Fact]
        public void J1_Start_BindsModules_MakesMissions_EntersCoverPage()
        {
            CocoMainController main = GameHost.Boot();

            // The returned controller must be the same object as the static Instance, so the rest
            // of the game reaches this controller.
            Assert.Same(main, CocoMainController.Instance);
            Assert.IsType<GameStartModule>(main.StartModule);
            Assert.NotNull(GameHost.Get<GameTaskManager>());
            Assert.NotNull(GameHost.Get<GameCoupleControl>());
            Assert.NotNull(GameHost.Get<RankGLDManager>());
            Assert.Equal(CocoSceneID.CoverPage, GameHost.Get<GameGlobalData>().CurSceneID);
            Assert.Equal("Cover", SceneManager.GetActiveScene().name);
            Assert.Contains(CocoSceneID.Spa, main.StartModule.SceneConfigDataDic.Keys);
            Assert.NotEmpty(GameHost.Get<TaskRecordModel>().CurTaskSystems);
            Assert.Empty(EngineLoop.Exceptions);
        }

        [Fact]
        public void J2_SecondStart_RestoresProgress_MakesNoNewMissions()
        {
            GameHost.Boot();
            // Records the state before the restart: every mission key, today's keys, a role name
            // written with PublicSave, a record value of 2 under "Spa", and the count of missions
            // made so far.
            List<string> allKeys = GameHost.Get<TaskRecordModel>().CurTaskSystems.Select(task => task.CustomerKey).ToList();
            List<string> today = TodayKeys();
            GameRoleStateModel roleState = GameHost.Get<GameRoleStateModel>();
            roleState.MainRoleName = "Ann";
            roleState.PublicSave();
            GameHost.Get<GameRecordStateModel>().SetData("Spa", 2);
            int created = GameHost.Get<GameSaveModule>().LevelData.CreateTaskNum;
            // The task record file must already be in DataPath, or the restart would have nothing
            // to restore from.
            Assert.True(File.Exists(Path.Combine(GameHost.DataPath, "TaskRecordState.json")));

            // After this point every module is read fresh. The values must match the ones recorded
            // above, and an unchanged CreateTaskNum shows that the restart made no new missions.
            GameHost.Restart();

            Assert.Equal(allKeys, GameHost.Get<TaskRecordModel>().CurTaskSystems.Select(task => task.CustomerKey).ToList());
            Assert.Equal(today, TodayKeys());
            Assert.Equal(created, GameHost.Get<GameSaveModule>().LevelData.CreateTaskNum);
            Assert.Equal("Ann", GameHost.Get<GameRoleStateModel>().MainRoleName);
            Assert.Equal(2, GameHost.Get<GameRecordStateModel>().GetInt("Spa"));
            Assert.NotNull(GameHost.Get<RankSaveModule>().RankData);
            Assert.Empty(EngineLoop.Exceptions);
        }

        [Fact]
        public void J3_FirstMissions_FollowTheScript_WithCoupleAndWedding()
        {
            GameHost.Boot();
            List<TaskSystem> all = GameHost.Get<TaskRecordModel>().CurTaskSystems;

            TaskSystem first = all[0];
            // The first mission holds only a BridalSaloon item, and the second holds a
            // BeautyArtist item and then a ThanksCard item, in that order.
            Assert.Equal(new[] { TaskType.BridalSaloon }, first.TaskItemsList.Select(item => item.TaskType));
            Assert.Equal(new[] { TaskType.BeautyArtist, TaskType.ThanksCard }, all[1].TaskItemsList.Select(item => item.TaskType));
            Assert.Equal(10, first.AddHeardNum);
            Assert.Equal("Skip", first.WeddingData.miniGameType);
            Assert.Equal(1, first.WeddingData.index_Venue);
            Assert.Equal("WeddingGuessing", all[1].WeddingData.miniGameType);
            Assert.Equal(2, first.CustomersRoleData.Count);
            Assert.Equal(GameRoleID.Girl, first.CustomersRoleData[0].roleID);
            // Every dress id of the first customer, who is the Girl role, starts with "bride_".
            Assert.All(first.CustomersRoleData[0].CharacterDressDatas, id => Assert.StartsWith("bride_", id));
            Assert.NotNull(first.GameSecondaryRoleDb.BridesmaidData);
            // Customer keys must be unique across all missions: the distinct count equals the full
            // count.
            Assert.Equal(all.Count, all.Select(task => task.CustomerKey).Distinct().Count());
        }

        [Fact]
        public void J3_WeightedDraw_PicksWeightedTypes_AndOneBonusWithoutFullVersion()
        {
            GameHost.Boot();
            GameDataFactory factory = Singleton<GameDataFactory>.GetInstance();
            // Nine weights with only the seventh one non-zero. Asking for one task must therefore
            // give that type, which the test expects to be Venue, and then one bonus type on top,
            // for two in all.
            List<int> onlyVenue = new List<int> { 0, 0, 0, 0, 0, 0, 1, 0, 0 };

            List<TaskType> types = factory.GetRandomTaskTypes(onlyVenue, 1);
            Assert.Equal(TaskType.Venue, types[0]);
            Assert.Equal(2, types.Count);
            Assert.True(types[1].IsBounsTask());

            // A job that already asks for the most tasks gets no bonus.
            List<int> even = Enumerable.Repeat(1, 9).ToList();
            List<TaskType> full = factory.GetRandomTaskTypes(even, 5);
            Assert.Equal(5, full.Count);
            Assert.DoesNotContain(full, type => type.IsBounsTask());
        }

        [Fact]
        public void J4_Schedule_FirstCycleNineDays_AdvancesOnMissionComplete_NewCycleOfTen()
        {
            GameHost.Boot();
            ScheduleManager schedule = GameHost.Get<ScheduleManager>();
            // The first cycle runs from StartDay 1 to EndDay 10 and begins on day 1, with exactly
            // one mission for that day.
            Assert.Equal(1, schedule.ScheduleData.StartDay);
            Assert.Equal(10, schedule.ScheduleData.EndDay);
            Assert.Equal(1, schedule.ScheduleData.CurDayNum);
            Assert.Single(schedule.GetCurDayMission());

            // Completing the day's mission moves the day from 1 to 2 and sets the state to
            // UpdateDay.
            schedule.CompleteCurMission();
            Assert.Equal(2, schedule.ScheduleData.CurDayNum);
            Assert.Equal(ScheduleSate.UpdateDay, schedule.ScheduleState);

            while (!schedule.ScheduleData.NeedNewCircle) schedule.CompleteCurMission();
            Assert.Equal(ScheduleSate.UpdateCircle, schedule.ScheduleState);

            // The new cycle is built at the next start. It begins at day 10, where the first cycle
            // ended, and runs to day 20.
            GameHost.Restart();
            ScheduleData next = GameHost.Get<ScheduleManager>().ScheduleData;
            Assert.Equal(10, next.StartDay);
            Assert.Equal(20, next.EndDay);
            Assert.Equal(10, next.CurDayNum);
            Assert.NotEmpty(GameHost.Get<ScheduleManager>().GetCurDayMission());
        }
    }
}
