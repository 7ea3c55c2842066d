using System;
using System.Linq;
using TabTale;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZenmeNia;
using Xunit;
using static Game.Tests.SceneHost;

namespace Game.Tests
{
    /// <summary>Area shell: cover page, age gate, intro, FTUE steps, sound and privacy buttons (J17-J21).</summary>
    public class ShellTests : IDisposable
    {
        public void Dispose()
        {
            // Runs after every test, so any exception the engine logged during the test fails it
            // even when all asserts passed.
            CheckNoEngineExceptions();
        }

        /// <summary>The cover scene as the scene holds it: the manager with its Start and Intro buttons.</summary>
        private static GameCoverSceneManage CreateCover(out CocoUITweenScaleButton start, out GameObject intro)
        {
            GameObject root = Node("GameCoverSceneManage");
            // Kept inactive until the fields are set, so Awake and OnEnable see the buttons when
            // the object is switched on.
            root.SetActive(false);
            GameCoverSceneManage cover = root.AddComponent<GameCoverSceneManage>();
            start = Node<CocoUITweenScaleButton>("StartGame", root.transform);
            intro = Node<CocoUINormalButton>("Intro", root.transform).gameObject;
            Set(cover, "_btnStart", start);
            Set(cover, "_introBtn", intro);
            root.SetActive(true);
            return cover;
        }

        [Fact]
        public void J17_Cover_AgeGateFirst_ThenStartEntersIntro_ThenMap()
        {
            GameHost.Boot();
            // The prefab has to be filled before the cover starts, because the gate is opened from
            // it in the first frames.
            FillAgeGate(Prefab("GameAgeGatePopup"));
            CocoUITweenScaleButton start;
            GameObject intro;
            GameCoverSceneManage cover = CreateCover(out start, out intro);
            // Three frames let the cover's start-up run and open the age gate.
            EngineLoop.RunFrames(3);

            // First run: the age gate opens from its prefab, Start stays hidden, no intro button.
            GameObject popup = GameObject.Find("GameAgeGatePopup");
            // The != null form goes through Unity's overloaded comparison, which also treats a
            // destroyed object as null.
            Assert.True(popup != null);
            Assert.False(start.gameObject.activeSelf);
            Assert.False(intro.activeSelf);

            // An age is picked and OK closes the gate: the Start button comes.
            popup.GetComponentsInChildren<GameAgeGateDragView>(true).First(v => v.targetAge == 20).OnPointerClick(new PointerEventData(null));
            EngineLoop.RunSeconds(2f);
            Click(Child(popup, "AgeGateOK"));
            EngineLoop.RunSeconds(2f);
            Assert.True(CocoGcGpgsService.Instance.AgeGateAgeSelected);
            Assert.True(start.gameObject.activeSelf);

            int sessions = 0;
            GameHost.Get<PsdkSessionStartSignal>().AddListener(() => sessions++);
            Click(start);
            Assert.Equal(CocoSceneID.Intro, GameHost.Get<GameGlobalData>().CurSceneID);
            // On the first run Start only leads into the intro and sends no session start.
            Assert.Equal(0, sessions);

            // Once the intro is finished: Start enters Map and sends the session start once a run.
            GameHost.Get<GameRoleStateModel>().IsIntroFinished = true;
            CocoMainController.EnterScene(CocoSceneID.CoverPage);
            // Entering a scene drops the old scene objects, so the cover is rebuilt with fresh
            // buttons.
            cover = CreateCover(out start, out intro);
            EngineLoop.RunSeconds(2f);
            Assert.True(intro.activeSelf);
            Assert.True(start.gameObject.activeSelf);
            Click(start);
            Assert.Equal(CocoSceneID.Map, GameHost.Get<GameGlobalData>().CurSceneID);
            Assert.Equal(1, sessions);

            // Back on the cover: Store opens the main store; Start again sends no second session start.
            CocoMainController.EnterScene(CocoSceneID.CoverPage);
            cover = CreateCover(out start, out intro);
            EngineLoop.RunSeconds(2f);
            Click(Node<CocoUINormalButton>("Store", cover.transform));
            // Single also checks that exactly one main store popup is open.
            CocoGenericPopupBase store = CocoMainController.Canvas_UI.GetComponentsInChildren<CocoGenericPopupBase>().Single(p => p.PopupKey == "MainStore");
            store.CloseBtnClick();
            // Lets the close finish before Start is clicked again.
            EngineLoop.RunFrames(2);
            Click(start);
            Assert.Equal(CocoSceneID.Map, GameHost.Get<GameGlobalData>().CurSceneID);
            Assert.Equal(1, sessions);
        }

        /// <summary>The age-gate prefab on the object the modality manager opened: the wheel, its items, OK and Skip.</summary>
        private static GameAgeGateManagerView FillAgeGate(GameObject popup)
        {
            // The same inactive-until-wired order as the cover, so the view's Awake finds its
            // wheel, prefab and buttons.
            popup.SetActive(false);
            popup.AddComponent<Canvas>();
            GameAgeGateManagerView view = popup.AddComponent<GameAgeGateManagerView>();
            GameObject scroll = Node("scroll", popup.transform);
            GameObject roller = Node("roller", scroll.transform);
            GameObject item = Node("ageItem");
            // The item prefab stays inactive while the view is wired and is switched on before the
            // popup.
            item.SetActive(false);
            item.AddComponent<GameAgeGateDragView>();
            Node<Text>("Text", item.transform);
            GameObject bg = Node<Image>("bg", popup.transform).gameObject;
            bg.AddComponent<GameAgeGateDragView>();
            GameObject disableOk = Node("disableOk", popup.transform);
            view.minAge = 1;
            view.scrollRect = scroll;
            view.itemPrefab = item;
            view.dragRolerTrans = roller.transform;
            view.disableOkButton = disableOk;
            view.imageBgUI = bg;
            Node<CocoUINormalButton>("AgeGateOK", popup.transform);
            Node<CocoUINormalButton>("age_skip", popup.transform);
            item.SetActive(true);
            popup.SetActive(true);
            return view;
        }

        private static GameObject OpenAgeGate()
        {
            CocoGcGpgsService.Instance.ShowAgeGatePopup();
            GameObject popup = GameObject.Find("GameAgeGatePopup");
            Assert.NotNull(popup);
            return popup;
        }

        private static CocoUINormalButton Child(GameObject root, string name)
        {
            return root.GetComponentsInChildren<CocoUINormalButton>(true).First(b => b.name == name);
        }

        [Fact]
        public void J18_AgeGate_WheelPicksAge_OkStoresIt_SignInOnlyOver12()
        {
            GameHost.Boot();
            GameObject popup = OpenAgeGate();
            GameAgeGateManagerView view = FillAgeGate(popup);
            EngineLoop.RunFrames(2);
            // -1 stands for the "--" entry, with no age centred yet.
            Assert.Equal(-1, view.curAge);

            // Tap the "20" item: the wheel rolls it to the centre.
            GameAgeGateDragView item20 = popup.GetComponentsInChildren<GameAgeGateDragView>(true).First(v => v.targetAge == 20);
            // A drag released off the item raises no click; the tap after it still counts.
            item20.OnBeginDrag(new PointerEventData(null));
            // Begin and end drag are sent without a pointer press on the item.
            item20.OnEndDrag(new PointerEventData(null));
            EngineLoop.RunSeconds(1f);
            item20.OnPointerClick(new PointerEventData(null));
            EngineLoop.RunSeconds(2f);
            Assert.Equal(20, view.curAge);

            // A baseline, so init calls made during boot are not counted.
            int socialInits = PsdkLog.Find("Social", "Init").Count;
            Click(Child(popup, "AgeGateOK"));
            EngineLoop.RunFrames(2);
            Assert.Equal(20, GameHost.Get<GameRecordStateModel>().GetInt("GameAgeGateAgeKey"));
            // Birth year is the current year minus the stored age, so 20 gives the current year
            // minus 20.
            Assert.Equal(DateTime.Now.Year - 20, PSDKMgr.Instance.GetAudience().BirthYear);
            // A destroyed popup only compares equal to null through Unity's ==, and Assert.Null
            // would fail on the live C# reference.
            Assert.True(popup == null);
            Assert.Equal(socialInits + 1, PsdkLog.Find("Social", "Init").Count);
            // Only the init request is checked; readiness stays false in this run.
            Assert.False(CocoGcGpgsService.Instance.IsGcGpgsReady);
        }

        [Fact]
        public void J18_AgeGate_SkipStores11_NoSignIn_BackStoresOnlyOver12()
        {
            GameHost.Boot();
            GameObject popup = OpenAgeGate();
            GameAgeGateManagerView view = FillAgeGate(popup);
            EngineLoop.RunFrames(2);

            // Back with "--" centred: nothing is stored and the popup stays.
            Assert.False(view.HandleBackButtonPress());
            Assert.True(Application.QuitRequested);
            Assert.False(CocoGcGpgsService.Instance.AgeGateAgeSelected);

            int socialInits = PsdkLog.Find("Social", "Init").Count;
            Click(Child(popup, "age_skip"));
            EngineLoop.RunFrames(2);
            // Skip stores 11, which is under the over-12 rule, so sign-in is not allowed and no
            // init is sent.
            Assert.Equal(11, GameHost.Get<GameRecordStateModel>().GetInt("GameAgeGateAgeKey"));
            Assert.False(CocoGcGpgsService.Instance.IsGcGpgsAllowed);
            Assert.Equal(socialInits, PsdkLog.Find("Social", "Init").Count);

            // With an age stored, the gate does not open again.
            CocoGcGpgsService.Instance.ShowAgeGatePopup();
            // Same null form as above, because Find returns a Unity object.
            Assert.True(GameObject.Find("GameAgeGatePopup") == null);
        }

        /// <summary>The intro scene as it is held: the anchors, sets, title card, pause guide, bubble, mask and main camera;
        /// and the prefabs it loads: the camera rig (animator with its two anchors), the flower, the think bubble.</summary>
        private static IntroSceneManager CreateIntro()
        {
            // The rig's two anchors must sit under its animator, where the camera follow looks for
            // them.
            CameraFollow rig = Prefab("camera@intro_sc01").AddComponent<CameraFollow>();
            Animator camAnim = Node<Animator>("rig", rig.transform);
            Node("camera", camAnim.transform);
            Node("cameratarget", camAnim.transform);
            Set(rig, "camAnim", camAnim);
            Prefab("flower@model").AddComponent<Animation>();
            BubblePopup bubble = Prefab("thinkBubble").AddComponent<BubblePopup>();
            bubble.BgWhite = Node<Image>("BgWhite", bubble.transform);
            bubble.BgWhiteCloud = Node<Image>("BgWhiteCloud", bubble.transform);
            Set(bubble, "_buttonItem", new[] { "a", "b", "c" }.Select(n => Node(n, bubble.transform)).ToArray());
            // The intro needs a main camera in the scene.
            MainCamera();

            GameObject root = Node("IntroSceneManager");
            // Inactive until every field is set, as with the cover.
            root.SetActive(false);
            IntroSceneManager intro = root.AddComponent<IntroSceneManager>();
            foreach (string name in new[] { "_originPos", "_girlPos", "_boyPos", "_maidsPos1", "_maidsPos2", "_maidsPos3", "_maidsPos4", "_uiRoot" })
                Set(intro, name, Node(name, root.transform).transform);
            foreach (string name in new[] { "_buildingImage", "_3DSceneHotel", "_3DSceneOffice", "_pauseGuide", "_hummmBubble", "_coverMask" })
                Set(intro, name, Node(name, root.transform));
            Image cover = Node<Image>("_pageCoverImage", root.transform);
            Set(intro, "_pageCoverImage", cover);
            Set(intro, "_pageCoverText", Node<Text>("_pageCoverText", cover.transform));
            Node<CocoUINormalButton>("introContinue", root.transform);
            root.SetActive(true);
            return intro;
        }

        /// <summary>The clips the designer has played, in order (the intro's pace).</summary>
        private static string[] DesignerClips(IntroSceneManager intro)
        {
            CocoRoleEntity designer = Get<CocoRoleEntity>(intro, "_designerPlayer");
            return designer.Animation.PlayedAnimations.Select(a => a.AnimName).ToArray();
        }

        [Fact]
        public void J19_Intro_ClipsInOrder_DriveOthers_ThenMap()
        {
            BootIntoScene(CocoSceneID.Intro);
            IntroSceneManager intro = CreateIntro();
            int story = 0, sessions = 0;
            GameHost.Get<FTUEStorySignal>().AddListener(step => story++);
            GameHost.Get<PsdkSessionStartSignal>().AddListener(() => sessions++);
            EngineLoop.RunFrames(1);
            Animator camAnim = Get<CameraFollow>(intro, "_cameraFollow").GetComponentInChildren<Animator>();
            // The 1200-frame cap makes a stalled intro fail the Map assert instead of hanging the
            // run.
            for (int i = 0; i < 1200 && GameHost.Get<GameGlobalData>().CurSceneID != CocoSceneID.Map; i++)
                EngineLoop.RunFrames(1);

            Assert.Equal(CocoSceneID.Map, GameHost.Get<GameGlobalData>().CurSceneID);
            Assert.Equal(new[] { "intro_sc01", "intro_sc02", "intro_sc0304", "intro_sc05", "intro_sc06", "intro_sc07", "intro_sc08", "intro_sc09" },
                DesignerClips(intro));
            // Each clip start drove the camera rig and the bride.
            Assert.Equal(new[] { "intro_sc01", "intro_sc02", "intro_sc0304", "intro_sc05", "intro_sc06" }, camAnim.PlayedStates.Take(5));
            Assert.Equal("intro_sc09", camAnim.PlayedStates.Last());
            Assert.Contains("intro_sc08", Get<CocoRoleEntity>(intro, "_bridePlayer").Animation.PlayedAnimations.Select(a => a.AnimName));
            Assert.True(story > 0);
            Assert.Equal(1, sessions);
        }

        [Fact]
        public void J19_Intro_SkipJumpsToClip07()
        {
            BootIntoScene(CocoSceneID.Intro);
            IntroSceneManager intro = CreateIntro();
            EngineLoop.RunFrames(3);
            // introContinue is the skip button.
            Click(intro.GetComponentsInChildren<CocoUINormalButton>().First(b => b.name == "introContinue"));
            EngineLoop.RunFrames(3);
            string[] clips = DesignerClips(intro);
            // sc01 had started before the skip, which then goes straight to sc07 with nothing in
            // between.
            Assert.Equal(new[] { "intro_sc01", "intro_sc07" }, clips);
        }

        [Fact]
        public void J20_FtueStep_StartedThenCompletedOnce_EachReported()
        {
            GameHost.Boot();
            GameRecordStateModel record = GameHost.Get<GameRecordStateModel>();
            int reported = PsdkLog.Find("Analytics", "TutorialStep").Count;

            // A completion without a start is not reported.
            FtueDDNAExtensions.TutorialStepComplete(FtueDDNAExtensions.Mission1_task1);
            Assert.Equal(0, record.GetInt(FtueDDNAExtensions.Mission1_task1));

            FtueDDNAExtensions.TutorialStepStart(FtueDDNAExtensions.Mission1_task1);
            // A second start is ignored, and the record stays at 1 (started).
            FtueDDNAExtensions.TutorialStepStart(FtueDDNAExtensions.Mission1_task1);
            Assert.Equal(1, record.GetInt(FtueDDNAExtensions.Mission1_task1));
            FtueDDNAExtensions.TutorialStepComplete(FtueDDNAExtensions.Mission1_task1);
            // A second complete is ignored, and the record stays at 2 (completed).
            FtueDDNAExtensions.TutorialStepComplete(FtueDDNAExtensions.Mission1_task1);
            Assert.Equal(2, record.GetInt(FtueDDNAExtensions.Mission1_task1));

            var calls = PsdkLog.Find("Analytics", "TutorialStep").Skip(reported).ToList();
            // One report for the start and one for the complete; the repeated and the unstarted
            // calls send nothing.
            Assert.Equal(2, calls.Count);
            Assert.Equal(new object[] { true, 3, "Mission1_task1", "started_FTUEtutorial" }, calls[0].Args);
            Assert.Equal("completed_FTUEtutorial", calls[1].Args[3]);
        }

        [Fact]
        public void J21_SoundButton_TogglesAudioAndIcon_KeptAcrossScenes()
        {
            GameHost.Boot();
            // Two distinct sprites, so Assert.Same can tell the on and off icons apart.
            Sprite on = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            Sprite off = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
            Func<GameSoundButton> create = () =>
            {
                GameObject go = new GameObject("Sound");
                // Inactive until the icon and sprites are set, so the first icon refresh has them.
                go.SetActive(false);
                Image icon = go.AddComponent<Image>();
                GameSoundButton b = go.AddComponent<GameSoundButton>();
                Set(b, "_iconImage", icon);
                Set(b, "_onSprite", on);
                Set(b, "_offSprite", off);
                go.SetActive(true);
                return b;
            };
            GameSoundButton button = create();
            EngineLoop.RunFrames(1);
            Assert.True(CocoAudio.IsOn);
            Assert.Same(on, button.GetComponent<Image>().sprite);

            Click(button);
            Assert.False(CocoAudio.IsOn);
            Assert.Same(off, button.GetComponent<Image>().sprite);

            CocoMainController.EnterScene(CocoSceneID.Map);
            // The new button reads the stored audio state, so it shows off without a click.
            button = create();
            EngineLoop.RunFrames(1);
            Assert.False(CocoAudio.IsOn);
            Assert.Same(off, button.GetComponent<Image>().sprite);
            Click(button);
            Assert.True(CocoAudio.IsOn);
        }

        [Fact]
        public void J21_PrivacyButton_ShownWhenConsentSaysSo_ClickOpensSettings()
        {
            GameHost.Boot();
            Func<bool, PrivacySettingsButton> create = offered =>
            {
                // The consent flag is set before the button is switched on, so the button reads it
                // during its first frame.
                PSDKMgr.Instance.GetConsentService().PrivacyOptionOffered = offered;
                GameObject go = new GameObject("Privacy");
                go.SetActive(false);
                Button button = go.AddComponent<Button>();
                PrivacySettingsButton privacy = go.AddComponent<PrivacySettingsButton>();
                // The click goes through Button.onClick into OnClick, as a real press would.
                button.onClick.AddListener(privacy.OnClick);
                Set(privacy, "m_OriginPrivacyPolicy", new GameObject("policy"));
                Set(privacy, "m_OriginTermsofUes", new GameObject("terms"));
                go.SetActive(true);
                // One frame lets the button run its start-up and hide itself when no privacy
                // option is offered.
                EngineLoop.RunFrames(1);
                return privacy;
            };

            PrivacySettingsButton hidden = create(false);
            Assert.False(hidden.gameObject.activeSelf);

            PrivacySettingsButton shown = create(true);
            Assert.True(shown.gameObject.activeSelf);
            // A baseline, so consent calls made earlier in the test are not counted.
            int calls = PsdkLog.Find("Consent", "ShowPrivacySettings").Count;
            shown.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(calls + 1, PsdkLog.Find("Consent", "ShowPrivacySettings").Count);
        }
    }
}
