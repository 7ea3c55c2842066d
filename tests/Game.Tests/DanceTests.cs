using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Game.SaveModule;
using Game.Task;
using Game.Wedding;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;
using static Game.Tests.PlanningTests;

namespace Game.Tests
{
    /// <summary>Area dance: the wedding ceremony's steps and the result on the map (J34-J35).</summary>
    public class DanceTests
    {
        private static DancerButtonState ButtonState(Transform parent)
        {
            DancerButtonState state = Node<DancerButtonState>("state", parent);
            GameObject level = Node<Text>("level", state.transform).gameObject;
            Set(state, "m_LevelLabel", level);
            Set(state, "m_LevelShowObj", level);
            Set(state, "m_EffectPrefabs", Node("effect", state.transform));
            return state;
        }

        /// <summary>The dance scene's module as the scene holds it, with its scene data.</summary>
        private static WeddingSceneData StartDanceModule()
        {
            WeddingDanceModule module = new GameObject("WeddingDanceModule").AddComponent<WeddingDanceModule>();
            module.StartModule();
            return GameHost.Get<WeddingSceneData>();
        }

        // J34: the type picker (Clap, the first mission's type), then the dancer picker (Clap's three dancers, open from day 1),
        // each reporting its step in the table's order; the dance asks the ad stand-in for the interstitial (none shown) and ends its step.
        [Fact]
        public void J34_TypeThenDancer_InStepOrder_DanceAsksInterstitial()
        {
            BootWithMission(PlanningTests.Task(TaskType.DJs, null));
            GameHost.Get<GameSaveModule>().ScheduleData.CurDayNum = 1;
            WeddingSceneData scene = StartDanceModule();
            List<WeddingSceneStep> steps = new List<WeddingSceneStep>();
            Action<WeddingSceneStep> record = steps.Add;
            WeddingSignals.StepCompleteSingal.AddListener(record);
            Transform stepRoot = Node("stepUI", CocoMainController.Canvas_UI.transform).transform;
            try
            {
                GameObject typeRoot = Prefab("wedding_popup_selecttype");
                WeddingSelectTypeView typeView = typeRoot.AddComponent<WeddingSelectTypeView>();
                Set(typeView, "m_ScaleParent", Node("scale", typeRoot.transform));
                Set(typeView, "m_SelectedSign", Node("selected", typeRoot.transform));
                Set(typeView, "_item2LevelLock", Node("lock2", typeRoot.transform));
                foreach (WeddingStepType type in new[] { WeddingStepType.Classical, WeddingStepType.Modern, WeddingStepType.Clap })
                {
                    WeddingSelectTypeItem item = Node<WeddingSelectTypeItem>(type.ToString(), typeRoot.transform);
                    Set(item, "m_type", type);
                    Set(item, "m_ButtonState", ButtonState(item.transform));
                }

                GameObject dancerRoot = Prefab("wedding_popup_selectdancer");
                WeddingSelectDancerView dancerView = dancerRoot.AddComponent<WeddingSelectDancerView>();
                Set(dancerView, "m_ScaleParent", Node("scale", dancerRoot.transform));
                ScrollRect scroll = Node<ScrollRect>("scroll", dancerRoot.transform);
                Set(dancerView, "m_ScrollControl", scroll.gameObject.AddComponent<CocoScrollControl>());
                Set(dancerView, "m_ItemRoot", Node("items", scroll.transform).GetComponent<RectTransform>());
                Set(dancerView, "m_LevelTrans", Node("level", dancerRoot.transform).GetComponent<RectTransform>());
                WeddingSelectDancerItem dancer = Prefab("wedding_selectdancer_item").AddComponent<WeddingSelectDancerItem>();
                dancer.gameObject.AddComponent<Image>();
                Set(dancer, "m_SelectSign", Node("selected", dancer.transform));
                Set(dancer, "m_TextTittle", Node<Text>("title", dancer.transform));
                Set(dancer, "m_Icon", Node<Image>("icon", dancer.transform));
                Set(dancer, "m_ButtonState", ButtonState(dancer.transform));

                WeddingSelectTypeView.Create(stepRoot);
                EngineLoop.RunSeconds(1f);
                Click(stepRoot.GetComponentsInChildren<WeddingSelectTypeItem>().First(i => i.type == WeddingStepType.Clap));
                EngineLoop.RunSeconds(1f);
                Assert.Equal(WeddingStepType.Clap, scene.stepType);
                Assert.Equal(new[] { WeddingSceneStep.SelectType }, steps);

                WeddingSelectDancerView.Create(stepRoot);
                EngineLoop.RunSeconds(1f);
                WeddingSelectDancerItem[] dancers = stepRoot.GetComponentsInChildren<WeddingSelectDancerItem>();
                Assert.Equal(3, dancers.Length);
                Assert.All(dancers, d => Assert.False(d.ButtonState.IsLocked));
                Click(dancers[1]);
                EngineLoop.RunSeconds(1f);
                Assert.Equal(2, scene.dancerIndex);
                Assert.Equal(new[] { WeddingSceneStep.SelectType, WeddingSceneStep.SelectDancer }, steps);

                // The dance, with the test panel in result mode (no moves played): interstitial first, then the Dance step ends.
                GameObject panel = new GameObject("WeddingTest");
                panel.SetActive(false);
                WeddingTest test = panel.AddComponent<WeddingTest>();
                WeddintTestSceneButton result = Node<WeddintTestSceneButton>("result", panel.transform);
                result.SetSelected();
                Set(test, "m_ResultButton", result);
                scene.weddingTest = test;
                WeddingDanceControl dance = new GameObject("dance").AddComponent<WeddingDanceControl>();
                Set(dance, "m_CameraControl", Node<WeddingCameraControl>("camera", dance.transform));
                Set(dance, "m_UIRoot", Node("danceUI", dance.transform).transform);
                EngineLoop.RunFrames(2);
                int asked = PsdkLog.Calls.Count(c => c.ToString().Contains("interstitial"));
                dance.Play();
                EngineLoop.RunFrames(6);
                Assert.True(PsdkLog.Calls.Count(c => c.ToString().Contains("interstitial")) > asked);
                Assert.Equal(WeddingSceneStep.Dance, steps.Last());
            }
            finally
            {
                WeddingSignals.StepCompleteSingal.RemoveListener(record);
            }
        }

        // J35: the result popup lists each target with its score, counts up the total, shows the rating, records the
        // achievements on the stand-in; closing it adds the score as XP and completes the mission.
        [Fact]
        public void J35_Result_ScoresRatingXp_CompletesMission()
        {
            TaskItem cake = PlanningTests.Task(TaskType.Cake, new TaskTargetItem { TargetItem = "shop_001|cakedesign_shape_001", Complete = true });
            TaskItem dj = PlanningTests.Task(TaskType.DJs, new TaskTargetItem { TargetItem = "choose_dj_01", Complete = true });
            TaskItem venue = PlanningTests.Task(TaskType.Venue, new TaskTargetItem { TargetItem = "choose_vence_02" });
            cake.TaskCompleteState = dj.TaskCompleteState = true;
            TaskSystem mission = BootWithMission(cake, dj, venue);
            GameSaveModule save = GameHost.Get<GameSaveModule>();
            WeddingResultData data = new WeddingResultData { roleName = mission.CustomerKey, taskData = mission, weddingFinishedEnable = true };
            save.WeddingResultData = data;
            int xp = save.LevelData.CurLevelXpNum;
            int excellent = GameCenterData.Instance.GetItemCount("achievement_excellentplanner");

            WeddingResultItem row = Prefab("wedding_result_item").AddComponent<WeddingResultItem>();
            Set(row, "m_Icon", row.gameObject.AddComponent<Image>());
            Set(row, "m_BG", Node<Image>("bg", row.transform));
            Set(row, "m_TextScore", Node<Text>("score", row.transform));
            Set(row, "m_CompleteSign", Node("done", row.transform));
            Set(row, "m_Heart", Node("heart", row.transform));
            GameObject root = Prefab("wedding_popup_result");
            WeddingResultControl popup = root.AddComponent<WeddingResultControl>();
            Set(popup, "m_BoyImage", Node<RawImage>("boy", root.transform));
            Set(popup, "m_GirlImage", Node<RawImage>("girl", root.transform));
            Set(popup, "m_BoyName", Node<Text>("boyName", root.transform));
            Set(popup, "m_GirlName", Node<Text>("girlName", root.transform));
            Set(popup, "m_GirdRoot", Node("grid", root.transform).transform);
            Set(popup, "m_CloseButton", Node<CocoUINormalButton>("close", root.transform));
            Set(popup, "m_ScaleParent", Node("scale", root.transform));
            WeddingResultScoreControl score = Node<WeddingResultScoreControl>("score", root.transform);
            Set(score, "m_TextScore", Node<Text>("total", score.transform));
            Set(score, "m_Heart", Node("bar", score.transform));
            Set(score, "m_ResultImage", Node<Image>("rating", score.transform));
            Set(score, "m_ResultText", Node<Text>("ratingText", score.transform));
            Set(score, "m_TittleAniamtion", score.gameObject.AddComponent<Animation>());
            GameObject heart = Node("heartPrefab", score.transform);
            heart.SetActive(false);
            Set(score, "m_HeartPrefabs", heart);
            Set(popup, "m_ScoreControl", score);

            WeddingResultControl control = WeddingResultControl.Create(CocoMainController.Canvas_UI.transform);
            control.SetRoleTexture(data);
            bool closed = false;
            control.OnFinish = () => closed = true;
            EngineLoop.RunFrames(1);
            Assert.Equal("Anna", control.GetComponentsInChildren<Text>().First(t => t.name == "boyName").text);
            Assert.Equal(new[] { 25, 10, 0 }, control.GetComponentsInChildren<WeddingResultItem>().Select(i => i.Score));

            control.StartCoroutine(control.Play());
            EngineLoop.RunSeconds(6f);
            Assert.Equal("35", control.GetComponentsInChildren<Text>().First(t => t.name == "total").text);
            Assert.Equal(WeddingResultType.Excellent, data.GetResultType());
            Assert.Equal(excellent + 1, GameCenterData.Instance.GetItemCount("achievement_excellentplanner"));
            Assert.Contains(PsdkLog.Calls, c => c.ToString().Contains("achievement_thoroughplanner"));

            control.ClosePopup(null);
            Assert.True(closed);
            control.CalculateResult();
            Assert.Equal(xp + 35, save.LevelData.CurLevelXpNum);
            Assert.True(mission.MissionComplete);
            Assert.Null(GameHost.Get<TaskRecordModel>().CurSelectTask);
        }

        // The moves picker: a tap drops a move into the first empty slot, a move fills at most two slots, a move behind a video
        // (no ad) or a later day stays out; Go opens once every slot is filled and hands the moves to the dance.
        [Fact]
        public void MovesPicker_UseLimitAndLocks_GoHandsMovesOn()
        {
            PSDKMgr.Reset();
            GameHost.Boot();
            TaskRecordModel record = GameHost.Get<TaskRecordModel>();
            record.CurSelectTask = record.CurTaskSystems[0];
            GameHost.Get<GameSaveModule>().ScheduleData.CurDayNum = 1;
            WeddingSceneData scene = StartDanceModule();
            scene.stepType = WeddingStepType.Modern;
            scene.dancerIndex = 1;
            GameHost.Get<GameCoupleControl>().GetOrCreateCouple(record.CurSelectTask, false);
            GameObject stage = new GameObject("roles");
            stage.SetActive(false);
            WeddingRoleControl roles = stage.AddComponent<WeddingRoleControl>();
            foreach (string places in new[] { "m_MainPalace", "m_OpeningBoyArray", "m_OpeningGirlArray" })
                Set(roles, places, Enumerable.Range(0, 4).Select(i => Node(places + i, stage.transform).transform).ToArray());
            stage.SetActive(true);
            roles.SetDancerInfo(scene.stepType, scene.dancerIndex);
            roles.LoadMainRole();
            roles.LoadDancer();
            roles.LoadRoleAnimator();

            ContestStepItem move = Prefab("wedding_popup_selectstep_item").AddComponent<ContestStepItem>();
            move.gameObject.AddComponent<Image>();
            foreach (string image in new[] { "m_Icon", "m_DragIcon", "m_Progress" })
                Set(move, image, Node<Image>(image, move.transform));
            Set(move, "m_StandbyRoot", Node("standby", move.transform).transform);
            Set(move, "m_StateControl", ButtonState(move.transform));
            Set(move, "m_GreyArray", new Image[0]);
            GameObject root = Prefab("wedding_popup_selectstep");
            ContestStepControl picker = root.AddComponent<ContestStepControl>();
            Set(picker, "m_BackButton", Node<CocoUINormalButton>("back", root.transform));
            Set(picker, "m_GoButton", Node<ContestStepGoButton>("go", root.transform));
            Set(picker, "m_LevelTrans", Node("level", root.transform).transform);
            Set(picker, "m_SelectRoot", Node("slots", root.transform));
            ScrollRect scroll = Node<ScrollRect>("scroll", root.transform);
            Set(picker, "m_ScrollControl", scroll.gameObject.AddComponent<CocoScrollControl>());
            Set(picker, "m_OriginRoot", Node("moves", scroll.transform).GetComponent<RectTransform>());
            List<ContestStepSelectItem> slots = new List<ContestStepSelectItem>();
            for (int i = 0; i < 4; i++)
            {
                ContestStepSelectItem slot = Node<ContestStepSelectItem>("slot" + i, root.transform);
                Set(slot, "m_ClearButton", Node("clear", slot.transform));
                Set(slot, "m_ImageIcon", Node<Image>("icon", slot.transform));
                Set(slot, "m_ImageBg", slot.GetComponent<Image>());
                Set(slot, "m_DragRoot", root.transform);
                ContestStepSelectState state = Node<ContestStepSelectState>("state", slot.transform);
                Set(state, "m_Icon", state.gameObject.AddComponent<Image>());
                Set(slot, "m_SelectState", state);
                slots.Add(slot);
            }
            Set(picker, "m_SelectedList", slots);
            List<WeddingSceneStep> steps = new List<WeddingSceneStep>();
            Action<WeddingSceneStep> record2 = steps.Add;
            WeddingSignals.StepCompleteSingal.AddListener(record2);
            try
            {
                ContestStepControl control = ContestStepControl.Create(CocoMainController.Canvas_UI.transform);
                control.SetRoleControl(roles);
                EngineLoop.RunSeconds(1f);
                Func<int, ContestStepItem> item = n => control.GetComponentsInChildren<ContestStepItem>().First(m => m.name == string.Format("item_{0:D3}", n));
                ContestStepGoButton go = control.GetComponentInChildren<ContestStepGoButton>();

                Click(item(3));
                Click(item(6));
                Assert.Null(slots[0].StepData);
                Click(item(1));
                Click(item(1));
                Assert.False(item(1).UseEnable);
                Click(item(1));
                Assert.Null(slots[2].StepData);
                Click(item(2));
                Assert.False(go.ButtonEnable);
                Click(item(4));
                Assert.True(go.ButtonEnable);
                Click(go);
                Assert.Equal(new[] { 1, 1, 2, 4 }, scene.danceStepList.Select(m => m.index));
                Assert.Equal(new[] { WeddingSceneStep.SelectStep }, steps);
            }
            finally
            {
                WeddingSignals.StepCompleteSingal.RemoveListener(record2);
            }
        }

        // The step table: next and previous step; the ends give None.
        [Fact]
        public void StepTable_NextAndPrevious()
        {
            GameObject go = new GameObject("scene");
            go.SetActive(false);
            WeddingDanceSceneManager manager = go.AddComponent<WeddingDanceSceneManager>();
            Func<string, WeddingSceneStep, WeddingSceneStep> call = (name, step) => (WeddingSceneStep)typeof(WeddingDanceSceneManager)
                .GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, new object[] { step });
            typeof(WeddingDanceSceneManager).GetMethod("InitSceneStep", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
            Assert.Equal(WeddingSceneStep.SelectType, call("GetNextStep", WeddingSceneStep.Opening));
            Assert.Equal(WeddingSceneStep.SelectStep, call("GetNextStep", WeddingSceneStep.SelectDancer));
            Assert.Equal(WeddingSceneStep.Game, call("GetNextStep", WeddingSceneStep.EditPhoto_Dance));
            Assert.Equal(WeddingSceneStep.None, call("GetNextStep", WeddingSceneStep.Game));
            Assert.Equal(WeddingSceneStep.SelectType, call("GetPreStep", WeddingSceneStep.SelectDancer));
            Assert.Equal(WeddingSceneStep.None, call("GetPreStep", WeddingSceneStep.Opening));
        }

        // Move and dancer locks: steps 1, 2, 4, 5 free, 3 behind a video, 6-12 by day; dancer days per type, Clap's free;
        // every type has move animations.
        [Fact]
        public void MoveAndDancerLocks()
        {
            StepLockConfigData classical = new StepLockConfigData(WeddingStepType.Classical);
            Assert.Equal(12, classical.lockDataList.Count);
            Assert.Equal(CocoLockType.Non, classical.lockDataList[0].LockType);
            Assert.Equal(CocoLockType.RV, classical.lockDataList[2].LockType);
            Assert.Equal(20, classical.lockDataList[11].level);
            Assert.Equal(19, new StepLockConfigData(WeddingStepType.Modern).lockDataList[11].level);

            WeddingDancerConfidData dancers = new WeddingDancerConfidData();
            Assert.Equal(4, dancers.GetLockLevel(WeddingStepType.Classical, 2));
            Assert.Equal(9, dancers.GetLockLevel(WeddingStepType.Modern, 3));
            Assert.Equal(1, dancers.GetLockLevel(WeddingStepType.Classical, 4));
            Assert.Equal(1, dancers.GetLockLevel(WeddingStepType.Clap, 2));

            foreach (WeddingStepType type in new[] { WeddingStepType.Classical, WeddingStepType.Modern, WeddingStepType.Clap })
            {
                ContestStepData move = new ContestStepData { type = type, index = 2 };
                Assert.NotEqual(string.Empty, move.GetBoyAnimationName());
                Assert.NotEqual(string.Empty, move.GetGirlAnimationName());
            }
            Assert.Equal("dance_c_08_player02", new ContestStepData { type = WeddingStepType.Classical, index = 2 }.GetBoyAnimationName());
        }

        // The rating table and the scores behind the result's XP.
        [Fact]
        public void RatingTable_AndScores()
        {
            Assert.Equal(WeddingResultType.Good, WeddingResultGLD.GetResultType(3, 0));
            Assert.Equal(WeddingResultType.Great, WeddingResultGLD.GetResultType(3, 1));
            Assert.Equal(WeddingResultType.Amazing, WeddingResultGLD.GetResultType(3, 7));
            Assert.Equal(WeddingResultType.Excellent, WeddingResultGLD.GetResultType(1, 1));
            Assert.Equal(WeddingResultType.Good, WeddingResultGLD.GetResultType(6, 6));
            Assert.Equal(25, WeddingResultGLD.GetScore(TaskType.Cake, true));
            Assert.Equal(10, WeddingResultGLD.GetScore(TaskType.Spa, false));
            Assert.Equal(5, WeddingResultGLD.GetScore(TaskType.DJs, false));
        }
    }
}
