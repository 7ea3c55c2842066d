/*
 * Tests that drive the wedding dance ceremony from the kiss to the result popup, plus the step
 * table, lock tables and rating table it relies on. The helpers build every prefab the ceremony
 * loads by key (step pickers, dance HUD, camera rigs, card) and a dance scene graph wired field by
 * field, then enter the scene and advance time with EngineLoop. Each ceremony test records the
 * steps raised on WeddingSignals.StepCompleteSingal and removes its listener in a finally block so
 * later tests start with a clean signal. State crosses the code through GameHost singletons and
 * the save module, which the assertions read after the scene runs.
 */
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
using static Game.Tests.SceneHost;

namespace Game.Tests
{
    /// <summary>Area dance: the wedding ceremony's steps and the result on the map (J34-J35).</summary>
    public class DanceTests
    {
        /// <summary>
        /// Builds count components under parent, named name plus index: "slot" with count 4 gives
        /// slot0 to slot3 in that order, and count 0 gives an empty array. Callers rely on the
        /// array order matching the index suffix.
        /// </summary>
        private static T[] Nodes<T>(string name, Transform parent, int count) where T : Component
        {
            return Enumerable.Range(0, count).Select(i => Node<T>(name + i, parent)).ToArray();
        }

        /// <summary>The step pickers' prefabs: dance type (three types), dancer (item prefab), moves (four slots).</summary>
        private static void PickerPrefabs()
        {
            // Registers the step pickers' prefabs under the keys the ceremony asks for. These must
            // exist before the scene reaches SelectType, SelectDancer or SelectStep, so J34 and
            // the moves-picker test call this first.
            GameObject typeRoot = Prefab("wedding_popup_selecttype");
            WeddingSelectTypeView typeView = typeRoot.AddComponent<WeddingSelectTypeView>();
            Set(typeView, "m_ScaleParent", Node("scale", typeRoot.transform));
            Set(typeView, "m_SelectedSign", Node("selected", typeRoot.transform));
            Set(typeView, "_item2LevelLock", Node("lock2", typeRoot.transform));
            foreach (WeddingStepType type in new[] { WeddingStepType.Classical, WeddingStepType.Modern, WeddingStepType.Clap })
            {
                // Each type item is named by its enum name and its m_type is set, so J34 can find
                // the Clap item by its type property rather than by position.
                WeddingSelectTypeItem item = Node<WeddingSelectTypeItem>(type.ToString(), typeRoot.transform);
                Set(item, "m_type", type);
                Set(item, "m_ButtonState", ButtonState(item.transform));
            }

            GameObject dancerRoot = Prefab("wedding_popup_selectdancer");
            WeddingSelectDancerView dancerView = dancerRoot.AddComponent<WeddingSelectDancerView>();
            Set(dancerView, "m_ScaleParent", Node("scale", dancerRoot.transform));
            ScrollRect dancerScroll = Node<ScrollRect>("scroll", dancerRoot.transform);
            Set(dancerView, "m_ScrollControl", dancerScroll.gameObject.AddComponent<CocoScrollControl>());
            Set(dancerView, "m_ItemRoot", Node("items", dancerScroll.transform).GetComponent<RectTransform>());
            Set(dancerView, "m_LevelTrans", Node("level", dancerRoot.transform).GetComponent<RectTransform>());
            // The dancer item is registered as a prefab of its own, apart from the dancer view,
            // with an Image on its root beside the title, icon and button state.
            WeddingSelectDancerItem dancer = Prefab("wedding_selectdancer_item").AddComponent<WeddingSelectDancerItem>();
            dancer.gameObject.AddComponent<Image>();
            Set(dancer, "m_SelectSign", Node("selected", dancer.transform));
            Set(dancer, "m_TextTittle", Node<Text>("title", dancer.transform));
            Set(dancer, "m_Icon", Node<Image>("icon", dancer.transform));
            Set(dancer, "m_ButtonState", ButtonState(dancer.transform));

            // The move item is its own prefab. Move looks its copies up by the name pattern
            // "item_NNN" rather than by this prefab's name.
            ContestStepItem move = Prefab("wedding_popup_selectstep_item").AddComponent<ContestStepItem>();
            move.gameObject.AddComponent<Image>();
            foreach (string image in new[] { "m_Icon", "m_DragIcon", "m_Progress" })
                Set(move, image, Node<Image>(image, move.transform));
            Set(move, "m_StandbyRoot", Node("standby", move.transform).transform);
            Set(move, "m_StateControl", ButtonState(move.transform));
            // m_GreyArray is set to an empty array, so the field holds no images but is not null.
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
            // Exactly four slots. The moves-picker test expects Go to enable only once the fourth
            // is filled. The list order slot0 to slot3 is the fill order that test checks through
            // slots[0] and slots[2].
            List<ContestStepSelectItem> slots = Nodes<ContestStepSelectItem>("slot", root.transform, 4).ToList();
            foreach (ContestStepSelectItem slot in slots)
            {
                Set(slot, "m_ClearButton", Node("clear", slot.transform));
                Set(slot, "m_ImageIcon", Node<Image>("icon", slot.transform));
                Set(slot, "m_ImageBg", slot.GetComponent<Image>());
                // Every slot's m_DragRoot is the picker root.
                Set(slot, "m_DragRoot", root.transform);
                ContestStepSelectState state = Node<ContestStepSelectState>("state", slot.transform);
                Set(state, "m_Icon", state.gameObject.AddComponent<Image>());
                Set(slot, "m_SelectState", state);
            }
            Set(picker, "m_SelectedList", slots);
        }

        /// <summary>
        /// Finds a move item in the picker by its three-digit name: index 4 gives "item_004". First
        /// throws if no child has that name, so a missing move fails at the lookup instead of
        /// clicking nothing. Only active children are searched.
        /// </summary>
        private static ContestStepItem Move(Component picker, int index)
        {
            return picker.GetComponentsInChildren<ContestStepItem>().First(m => m.name == string.Format("item_{0:D3}", index));
        }

        /// <summary>Prefabs the ceremony loads by path: the dance HUD, the camera clips, the card and the card editor's items.</summary>
        private static void ScenePrefabs(int cardIndex)
        {
            // Registers the dance HUD the ceremony loads, with pause button, progress bars, photo
            // flash, photo button and countdown wired in.
            WeddingDanceUIControl hud = Prefab("wedding_dance_UI").AddComponent<WeddingDanceUIControl>();
            Set(hud, "m_ButtonPause", Node<CocoUINormalButton>("pause", hud.transform));
            ContestProcessControl process = Node<ContestProcessControl>("process", hud.transform);
            // Four progress bars, the same count as the four moves the picker takes.
            ContestProcessItem[] bars = Nodes<ContestProcessItem>("bar", process.transform, 4);
            foreach (ContestProcessItem bar in bars) Set(bar, "m_Image", bar.gameObject.AddComponent<Image>());
            Set(process, "m_Items", bars.ToList());
            Set(hud, "m_ProcessControl", process);
            CardEditShootControl flash = Node<CardEditShootControl>("flash", hud.transform);
            Set(flash, "m_MaskImage", Node<Image>("mask", flash.transform));
            Set(flash, "m_ShowImagePrefabs", Node<CardEditShootShow>("show", flash.transform));
            Set(hud, "m_ShootControl", flash);
            CardEditShootButton photo = Node<CardEditShootButton>("photo", hud.transform);
            Set(photo, "m_TextNumber", Node<Text>("count", photo.transform));
            Set(hud, "m_ShootButton", photo);
            GameCountdownControl countdown = Node<GameCountdownControl>("countdown", hud.transform);
            Set(countdown, "m_Image", Node<Image>("digit", countdown.transform));
            // Countdown sprites are loaded in display order 3, 2, 1 from resources named
            // "countdown_" plus the digit.
            Set(countdown, "m_CountdownSpriteArray", new[] { "3", "2", "1" }.Select(n => Resources.Load<Sprite>("countdown_" + n)).ToArray());
            Set(hud, "m_Countdown", countdown);

            // One camera rig (a 1 s clip moving "camera" and "cameratarget") for every camera clip path.
            GameObject rig = Prefab("camera/camera@dance_kiss");
            Node("camera", rig.transform);
            Node("cameratarget", rig.transform);
            rig.AddComponent<Animation>().clip = new AnimationClip { name = "rig", length = 1f };
            // Builds ten clip suffixes: four "_part01_" ones (s01, s02, ss01, ss02) and "_part01"
            // to "_part06". Each becomes a path such as "camera/cam@dance_c_part03", and every
            // path points at the same rig. The "_part0" prefix only yields two digits for 1 to 9.
            foreach (string clip in new[] { "s01", "s02", "ss01", "ss02" }.Select(s => "_part01_" + s).Concat(Enumerable.Range(1, 6).Select(i => "_part0" + i)))
                Resources.AddPrefab("camera/cam@dance_c" + clip, rig);

            // The card prefabs follow the card index the caller passes, which J34 takes from the
            // mission's wedding data.
            CardPrefabs(cardIndex);
        }

        /// <summary>The dance scene as it is held: main camera, camera control, couple and dancer places, dance, shots, cake stage, test panel, banner.</summary>
        private static WeddingDanceSceneManager DanceScene()
        {
            // The root stays inactive while every field is set, so the components' Awake and
            // OnEnable do not run against unset references. It is switched on only once the wiring
            // is done.
            GameObject root = Node("WeddingDanceSceneManager", null);
            root.SetActive(false);
            Transform t = root.transform;
            Camera main = MainCamera(t);
            WeddingCameraControl camera = Node<WeddingCameraControl>("camera", t);
            Set(camera, "m_MainCamera", main);
            Set(camera, "m_DefaultPalace", Node("default", t).transform);
            WeddingRoleControl roles = Node<WeddingRoleControl>("roles", t);
            Set(roles, "m_Flower", Node("flower", t));
            // Each of the five place arrays gets six transforms, named by field and index.
            foreach (string places in new[] { "m_MainPalace", "m_ClassicalArray", "m_ModernArray", "m_OpeningBoyArray", "m_OpeningGirlArray" })
                Set(roles, places, Enumerable.Range(0, 6).Select(i => Node(places + i, t).transform).ToArray());
            WeddingDanceControl dance = Node<WeddingDanceControl>("dance", t);
            Set(dance, "m_RoleContrl", roles);
            Set(dance, "m_CameraControl", camera);
            Set(dance, "m_UIRoot", Node("danceUI", t).transform);
            WeddingScreenShoot shots = Node<WeddingScreenShoot>("shots", t);
            Set(shots, "m_CameraControl", camera);
            Set(shots, "m_RoleControl", roles);
            Set(shots, "m_Camera", main);
            Set(shots, "m_CameraPosGirl", Node("girlShot", t).transform);
            Set(shots, "m_CameraPosBoy", Node("boyShot", t).transform);
            WeddingTest test = Node<WeddingTest>("test", t);
            Set(test, "m_UIRoot", test.transform);
            Set(test, "m_ResultButton", Node<WeddintTestSceneButton>("result", test.transform));
            Set(test, "m_SkipDanceButton", Node<WeddintTestSceneButton>("skipDance", test.transform));
            WeddingStartBanner banner = Node<WeddingStartBanner>("banner", t);
            Set(banner, "_name", Node<Text>("name", banner.transform));
            Transform cake = Node("cake", t).transform;
            CakeStageControl stage = Node<CakeStageControl>("stage", cake);
            MeshRenderer stageRender = stage.gameObject.AddComponent<MeshRenderer>();
            stageRender.sharedMaterial = Resources.Load<Material>("stage/stage_cake");
            Set(stage, "m_Render", stageRender);
            // The cake stage gets four small 2x2 textures and the material loaded from
            // "stage/stage_cake".
            Set(stage, "m_TextureArray", Enumerable.Range(0, 4).Select(i => new Texture2D(2, 2)).ToArray());

            WeddingDanceSceneManager scene = root.AddComponent<WeddingDanceSceneManager>();
            Set(scene, "m_CameraControl", camera);
            Set(scene, "m_CompleteButton", Node<CocoUINormalButton>("complete", t));
            Set(scene, "m_DanceControl", dance);
            Set(scene, "m_CardEditManager", CardEditor(t));
            // The main camera is both the camera control's camera and the only entry in
            // m_HideCamera.
            Set(scene, "m_HideCamera", new[] { main });
            Set(scene, "m_CakeParent", cake);
            Set(scene, "m_BgRoot", Node("bg", t));
            Set(scene, "m_StepUIRoot", Node("stepUI", t).transform);
            Set(scene, "m_SceneRoot", Node("stage", t).transform);
            Set(scene, "m_RoleControl", roles);
            Set(scene, "m_ShootControl", shots);
            Set(scene, "m_TestControl", test);
            Set(scene, "_startBanner", banner);
            root.SetActive(true);
            return scene;
        }

        // J34: the ceremony as the program joins it: the kiss, then dance type, dancers and moves in the table's order; the dance
        // asks the ad stand-in for the interstitial (none shown), counts down and plays the moves; the photos go into the card
        // editor; the first mission skips the mini-game: the result data is set and the scene returns to Map.
        [Fact]
        public void J34_Ceremony_StepsInOrder_Interstitial_ResultSet_BackToMap()
        {
            // The first mission's mini-game type is "Skip". The ending of this test depends on
            // that: after photo editing the scene goes back to Map instead of entering the Game
            // step.
            TaskSystem mission = BootFirstMission();
            Assert.Equal("Skip", mission.WeddingData.miniGameType);
            GameSaveModule save = GameHost.Get<GameSaveModule>();
            PickerPrefabs();
            ScenePrefabs(mission.WeddingData.index_Card);
            // The scene id is entered before DanceScene builds the objects, so the manager finds
            // the current scene set when it activates.
            CocoMainController.EnterScene(CocoSceneID.WeddingDance);
            WeddingSceneData data = GameHost.Get<WeddingSceneData>();
            List<WeddingSceneStep> steps = new List<WeddingSceneStep>();
            // The listener is kept in a variable so the same delegate can be removed in finally.
            // Leaving it registered would add steps to this list during later tests.
            Action<WeddingSceneStep> record2 = steps.Add;
            WeddingSignals.StepCompleteSingal.AddListener(record2);
            try
            {
                WeddingDanceSceneManager scene = DanceScene();
                Transform stepUI = scene.transform.Find("stepUI");
                // Reads the manager's private m_CurStep field on each call, so every assertion
                // sees the step at that moment.
                Func<WeddingSceneStep> current = () => (WeddingSceneStep)typeof(WeddingDanceSceneManager)
                    .GetField("m_CurStep", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene);
                // Two frames let the manager start and enter Opening, which plays the bride's kiss
                // animation.
                EngineLoop.RunFrames(2);
                Assert.Equal(WeddingSceneStep.Opening, current());
                Assert.Contains(GameHost.Get<GameCoupleControl>().Girl.Animation.PlayedAnimations, a => a.AnimName == "wedding_kiss");
                // Ten seconds carry the opening through to the type picker.
                EngineLoop.RunSeconds(10f);
                Assert.Equal(WeddingSceneStep.SelectType, current());

                Click(stepUI.GetComponentsInChildren<WeddingSelectTypeItem>().First(i => i.type == WeddingStepType.Clap));
                EngineLoop.RunSeconds(1f);
                Assert.Equal(WeddingSceneStep.SelectDancer, current());
                EngineLoop.RunSeconds(1f);
                // The second dancer item in child order ([1]) is expected to store dancerIndex 2,
                // as the check below shows.
                Click(stepUI.GetComponentsInChildren<WeddingSelectDancerItem>()[1]);
                EngineLoop.RunSeconds(1f);
                Assert.Equal(WeddingSceneStep.SelectStep, current());
                Assert.Equal(new { type = WeddingStepType.Clap, dancers = 2 }, new { type = data.stepType, dancers = data.dancerIndex });
                EngineLoop.RunSeconds(1f);
                ContestStepControl picker = stepUI.GetComponentInChildren<ContestStepControl>();
                // Moves 1, 2, 4 and 5 are the free ones in the lock table, so each tap fills the
                // next empty slot and Go becomes usable.
                foreach (int move in new[] { 1, 2, 4, 5 }) Click(Move(picker, move));
                // Counts the ReportLocation calls before Go, so the check after it can Skip those
                // and see only the calls made by the dance.
                int asked = PsdkLog.Find("LocationManager", "ReportLocation").Count;
                Click(picker.GetComponentInChildren<ContestStepGoButton>());
                Assert.Equal(WeddingSceneStep.Dance, current());
                EngineLoop.RunFrames(2);
                // Exactly one new ReportLocation is expected, with "interstitial" and false.
                Assert.Equal(new object[] { "interstitial", false }, PsdkLog.Find("LocationManager", "ReportLocation").Skip(asked).Single().Args);
                EngineLoop.RunSeconds(2f);
                WeddingDanceUIControl hud = scene.GetComponentInChildren<WeddingDanceUIControl>();
                Assert.True(hud.gameObject.activeSelf);
                Assert.Equal(WeddingSceneStep.Dance, current());
                // Pause, for a player past the first-time flow: the plain popup stops time; closing it restarts time.
                GameObject pause = Prefab("wedding_popup_pause");
                Set(pause.AddComponent<WeddingPausePopup>(), "m_ButtonMap", Node<CocoUINormalButton>("map", pause.transform));
                Node<CocoUINormalButton>("close", pause.transform);
                // With the first-time flow marked finished, the pause button opens the plain popup
                // checked below. The flag is reset after closing so the rest of the run keeps the
                // first-time path.
                GameHost.Get<GameRoleStateModel>().IsFtueFinished = true;
                Click(hud.transform.Find("pause").GetComponent<CocoUINormalButton>());
                EngineLoop.RunFrames(1);
                WeddingPausePopup paused = UnityEngine.Object.FindObjectOfType<WeddingPausePopup>();
                // Opening the popup sets Time.timeScale to 0.
                Assert.Equal(new { key = "wedding_popup_pause", time = 0f }, new { key = paused.PopupKey, time = Time.timeScale });
                Click(paused.transform.Find("close").GetComponent<CocoUINormalButton>());
                // Closing restores a time scale of 1 at once, with no frame run in between.
                Assert.Equal(1f, Time.timeScale);
                GameHost.Get<GameRoleStateModel>().IsFtueFinished = false;
                // Twenty and then three seconds carry the dance and its photos through DanceEnd
                // into photo editing.
                EngineLoop.RunSeconds(20f);
                EngineLoop.RunSeconds(3f);
                Assert.Equal(WeddingSceneStep.EditPhoto_Dance, current());
                // The list starts at SelectType, so leaving Opening raises no StepCompleteSingal
                // in this run.
                Assert.Equal(new[] { WeddingSceneStep.SelectType, WeddingSceneStep.SelectDancer, WeddingSceneStep.SelectStep, WeddingSceneStep.Dance, WeddingSceneStep.DanceEnd }, steps);
                // One texture is expected for each of the SHOOT_MAXCOUNT photos.
                Assert.Equal(WeddingDanceUIControl.SHOOT_MAXCOUNT, data.textureList.Count);

                CardEditManager editor = data.cardEditManager;
                // Random fills the card, and ok finishes editing. Two frames then let the scene
                // switch.
                Click(editor.transform.Find("random").GetComponent<CocoUINormalButton>());
                Click(editor.transform.Find("ok").GetComponent<GameUIScaleButton>());
                EngineLoop.RunFrames(2);
                // EditPhoto_Dance is the last step raised: with the "Skip" mini-game, Game never
                // starts.
                Assert.Equal(WeddingSceneStep.EditPhoto_Dance, steps.Last());
                Assert.Equal(CocoSceneID.Map, GameHost.Get<GameGlobalData>().CurSceneID);
                WeddingResultData result = save.WeddingResultData;
                Assert.True(result.weddingFinishedEnable);
                Assert.Same(mission, result.taskData);
                Assert.Equal(mission.CustomerKey, result.roleName);
                Assert.NotNull(result.HeadIcon_Girl);
                Assert.NotNull(result.cardData);
                Assert.Same(data.shootData, result.bgData);
                // The large card image must exist on disk under persistentDataPath, in
                // "wedding_card", at the path kept in the result data.
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "wedding_card", result.cardBigPath)));
                Assert.Empty(EngineLoop.Exceptions);
            }
            finally
            {
                WeddingSignals.StepCompleteSingal.RemoveListener(record2);
            }
        }

        // J35: back in the office after the wedding, the map plays the result popup: each target with its score, the
        // total counted up, the rating, the achievements on the stand-in; its close and the card's tap add the score
        // as XP and score and complete the mission.
        [Fact]
        public void J35_Result_ScoresRatingXp_CompletesMission()
        {
            // Cake and DJs targets are complete and Venue's is not. The result items below score
            // 25, 10 and 0, which sum to the total of 35.
            TaskItem cake = TaskWithTarget(TaskType.Cake, new TaskTargetItem { TargetItem = "shop_001|cakedesign_shape_001", Complete = true });
            TaskItem dj = TaskWithTarget(TaskType.DJs, new TaskTargetItem { TargetItem = "choose_dj_01", Complete = true });
            TaskItem venue = TaskWithTarget(TaskType.Venue, "choose_vence_02");
            cake.TaskCompleteState = dj.TaskCompleteState = true;
            TaskSystem mission = BootWithMission(cake, dj, venue);
            GameSaveModule save = GameHost.Get<GameSaveModule>();
            WeddingResultData data = new WeddingResultData { roleName = mission.CustomerKey, taskData = mission };
            // XP, score and the excellent-planner counter are read before the popup, so the checks
            // compare against these values and not against absolute numbers.
            int xp = save.LevelData.CurLevelXpNum, scoreNum = save.LevelData.ScoreNum;
            int excellent = GameCenterData.Instance.GetItemCount("achievement_excellentplanner");

            WeddingResultControl control = ReturnToOffice(data);
            Assert.Equal("Anna", control.GetComponentsInChildren<Text>().First(t => t.name == "boyName").text);
            // Item scores follow the popup's child order: Cake, DJs, Venue.
            Assert.Equal(new[] { 25, 10, 0 }, control.GetComponentsInChildren<WeddingResultItem>().Select(i => i.Score));
            Assert.Equal("35", control.GetComponentsInChildren<Text>().First(t => t.name == "total").text);
            Assert.EndsWith("rating_excellent", control.GetComponentsInChildren<Image>().First(i => i.name == "rating").sprite.name);
            // Showing the result raises the excellent-planner counter by exactly one.
            Assert.Equal(excellent + 1, GameCenterData.Instance.GetItemCount("achievement_excellentplanner"));
            Assert.Contains(PsdkLog.Calls, c => c.ToString().Contains("achievement_thoroughplanner"));
            // The result data's finished flag is false after the popup is shown.
            Assert.False(data.weddingFinishedEnable);

            // Closing the popup adds the 35 total once to XP and once to score. It also completes
            // the mission, clears the selected task and stores one card.
            CloseResult(control);
            Assert.Equal(xp + 35, save.LevelData.CurLevelXpNum);
            Assert.Equal(scoreNum + 35, save.LevelData.ScoreNum);
            Assert.True(mission.MissionComplete);
            Assert.Null(GameHost.Get<TaskRecordModel>().CurSelectTask);
            Assert.Single(save.CardData.cardDataList);
            Assert.Empty(EngineLoop.Exceptions);
        }

        // The moves picker: a tap drops a move into the first empty slot, a move fills at most two slots, a move behind a video
        // (no ad) or a later day stays out; Go opens once every slot is filled and hands the moves to the dance.
        [Fact]
        public void MovesPicker_UseLimitAndLocks_GoHandsMovesOn()
        {
            TaskSystem mission = BootFirstMission();
            WeddingSceneData scene = StartDanceModule();
            // Modern type with dancer 1 stands in for the choices the earlier pickers would make.
            scene.stepType = WeddingStepType.Modern;
            scene.dancerIndex = 1;
            GameHost.Get<GameCoupleControl>().GetOrCreateCouple(mission, false);
            // The roles object stays inactive while its place arrays are set, four transforms
            // each, and is activated before loading.
            GameObject stage = new GameObject("roles");
            stage.SetActive(false);
            WeddingRoleControl roles = stage.AddComponent<WeddingRoleControl>();
            foreach (string places in new[] { "m_MainPalace", "m_OpeningBoyArray", "m_OpeningGirlArray" })
                Set(roles, places, Enumerable.Range(0, 4).Select(i => Node(places + i, stage.transform).transform).ToArray());
            stage.SetActive(true);
            // SetDancerInfo runs first so that LoadDancer and LoadRoleAnimator load for the Modern
            // type and dancer 1.
            roles.SetDancerInfo(scene.stepType, scene.dancerIndex);
            roles.LoadMainRole();
            roles.LoadDancer();
            roles.LoadRoleAnimator();
            PickerPrefabs();
            List<WeddingSceneStep> steps = new List<WeddingSceneStep>();
            Action<WeddingSceneStep> record2 = steps.Add;
            WeddingSignals.StepCompleteSingal.AddListener(record2);
            try
            {
                // The picker is created under the UI canvas, and one second lets it lay out its
                // moves and slots before lookup.
                ContestStepControl control = ContestStepControl.Create(CocoMainController.Canvas_UI.transform);
                control.SetRoleControl(roles);
                EngineLoop.RunSeconds(1f);
                ContestStepSelectItem[] slots = control.GetComponentsInChildren<ContestStepSelectItem>();
                ContestStepGoButton go = control.GetComponentInChildren<ContestStepGoButton>();

                // Move 3 sits behind a video and move 6 behind a later day. Neither tap places
                // anything, so slot 0 stays empty.
                Click(Move(control, 3));
                Click(Move(control, 6));
                Assert.Null(slots[0].StepData);
                // Two taps on move 1 fill slots 0 and 1. After that move 1 reports UseEnable
                // false, and a third tap leaves slot 2 empty.
                Click(Move(control, 1));
                Click(Move(control, 1));
                Assert.False(Move(control, 1).UseEnable);
                Click(Move(control, 1));
                Assert.Null(slots[2].StepData);
                // Move 2 fills slot 2. With three of four slots filled, Go is still disabled.
                Click(Move(control, 2));
                Assert.False(go.ButtonEnable);
                // Move 4 fills the last slot and enables Go.
                Click(Move(control, 4));
                Assert.True(go.ButtonEnable);
                Click(go);
                // The dance receives the moves in slot order, so the second use of move 1 stays in
                // second place: 1, 1, 2, 4.
                Assert.Equal(new[] { 1, 1, 2, 4 }, scene.danceStepList.Select(m => m.index));
                // Go raises SelectStep alone. The earlier pickers never ran here, so no other step
                // is recorded.
                Assert.Equal(new[] { WeddingSceneStep.SelectStep }, steps);
                Assert.Empty(EngineLoop.Exceptions);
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
            // The object is kept inactive so the manager's Awake does not run. InitSceneStep is
            // invoked by hand through reflection to build the step table.
            GameObject go = new GameObject("scene");
            go.SetActive(false);
            WeddingDanceSceneManager manager = go.AddComponent<WeddingDanceSceneManager>();
            // Calls the manager's private GetNextStep or GetPreStep with one step and casts the
            // result back.
            Func<string, WeddingSceneStep, WeddingSceneStep> call = (name, step) => (WeddingSceneStep)typeof(WeddingDanceSceneManager)
                .GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, new object[] { step });
            typeof(WeddingDanceSceneManager).GetMethod("InitSceneStep", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
            Assert.Equal(WeddingSceneStep.SelectType, call("GetNextStep", WeddingSceneStep.Opening));
            Assert.Equal(WeddingSceneStep.SelectStep, call("GetNextStep", WeddingSceneStep.SelectDancer));
            // Game follows photo editing. Being the last step, it has no next step and gives None,
            // as Opening gives None for its previous step.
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
            // The classical table has twelve entries, where entry i is move i plus 1: entry 0
            // (move 1) is unlocked, entry 2 (move 3) needs a video, and entry 11 (move 12) opens
            // at level 20.
            StepLockConfigData classical = new StepLockConfigData(WeddingStepType.Classical);
            Assert.Equal(12, classical.lockDataList.Count);
            Assert.Equal(CocoLockType.Non, classical.lockDataList[0].LockType);
            Assert.Equal(CocoLockType.RV, classical.lockDataList[2].LockType);
            Assert.Equal(20, classical.lockDataList[11].level);
            // Modern's last move opens at level 19, one below classical's.
            Assert.Equal(19, new StepLockConfigData(WeddingStepType.Modern).lockDataList[11].level);

            WeddingDancerConfidData dancers = new WeddingDancerConfidData();
            // Dancer lock levels depend on both type and dancer index: Classical 2 opens at 4,
            // Modern 3 at 9, and Classical 4 and Clap 2 at 1.
            Assert.Equal(4, dancers.GetLockLevel(WeddingStepType.Classical, 2));
            Assert.Equal(9, dancers.GetLockLevel(WeddingStepType.Modern, 3));
            Assert.Equal(1, dancers.GetLockLevel(WeddingStepType.Classical, 4));
            Assert.Equal(1, dancers.GetLockLevel(WeddingStepType.Clap, 2));

            // For move index 2 in each of the three types, both the boy's and the girl's animation
            // names must be non-empty.
            foreach (WeddingStepType type in new[] { WeddingStepType.Classical, WeddingStepType.Modern, WeddingStepType.Clap })
            {
                ContestStepData move = new ContestStepData { type = type, index = 2 };
                Assert.NotEqual(string.Empty, move.GetBoyAnimationName());
                Assert.NotEqual(string.Empty, move.GetGirlAnimationName());
            }
            // Classical move index 2 maps to exactly this boy animation name.
            Assert.Equal("dance_c_08_player02", new ContestStepData { type = WeddingStepType.Classical, index = 2 }.GetBoyAnimationName());
        }

        // The rating table and the scores behind the result's XP.
        [Fact]
        public void RatingTable_AndScores()
        {
            // GetResultType gives Good for (3, 0), Great for (3, 1), Amazing for (3, 7), Excellent
            // for (1, 1) and Good again for (6, 6).
            Assert.Equal(WeddingResultType.Good, WeddingResultGLD.GetResultType(3, 0));
            Assert.Equal(WeddingResultType.Great, WeddingResultGLD.GetResultType(3, 1));
            Assert.Equal(WeddingResultType.Amazing, WeddingResultGLD.GetResultType(3, 7));
            Assert.Equal(WeddingResultType.Excellent, WeddingResultGLD.GetResultType(1, 1));
            Assert.Equal(WeddingResultType.Good, WeddingResultGLD.GetResultType(6, 6));
            // GetScore depends on task type and flag: Cake with true gives 25, Spa with false 10,
            // DJs with false 5.
            Assert.Equal(25, WeddingResultGLD.GetScore(TaskType.Cake, true));
            Assert.Equal(10, WeddingResultGLD.GetScore(TaskType.Spa, false));
            Assert.Equal(5, WeddingResultGLD.GetScore(TaskType.DJs, false));
        }
    }
}
