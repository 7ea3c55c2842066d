/*
 * Builds each wedding minigame's scene by hand and plays it frame by frame. BootWedding selects a
 * mission, starts the wedding scene module and prepares its result data, music and card editor. It
 * also subscribes a static counter to the game-finished signal. A scene builder then wires the
 * scene manager's fields by name on an inactive root, and the loading-finished signal starts the
 * game. Each flow ends in the shared CardMaker snapshot and the card editor, whose OK stores the
 * card and finishes the game. The last tests check the ring timing, the guessing result table and
 * the time tables the games read.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Game.SaveModule;
using Game.Task;
using Game.Wedding;
using Game.WeddingGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;
using static Game.Tests.SceneHost;

namespace Game.Tests
{
    /// <summary>Area minigames: bouquet toss, guessing, photo session (J36-J38), each loaded into the wedding scene.</summary>
    public class MiniGameTests
    {
        /// <summary>
        /// Builds a controller from alternating name and length arguments. For example, ("standby",
        /// 1f, "flower", 3f) gives two clips of 1 and 3 seconds. Lengths go through
        /// Convert.ToSingle, so ints and floats both work. An odd count makes the last name read
        /// past the array's end, which throws.
        /// </summary>
        static RuntimeAnimatorController Clips(string name, params object[] nameAndLength)
        {
            List<AnimationClip> clips = new List<AnimationClip>();
            for (int i = 0; i < nameAndLength.Length; i += 2)
                clips.Add(new AnimationClip { name = (string)nameAndLength[i], length = Convert.ToSingle(nameAndLength[i + 1]) });
            return RuntimeAnimatorController.CreateWithClips(name, clips.ToArray());
        }

        /// <summary>
        /// The wedding scene's part: boot, a mission selected, the wedding scene module, the result data, the music
        /// control of earlier scenes, and the card editor with its card (prefabs as the build holds them).
        /// </summary>
        static WeddingSceneData BootWedding()
        {
            TaskSystem mission = BootFirstMission();
            WeddingSceneData data = StartDanceModule();
            // A fresh result data object, so the card stored by this game can be checked against
            // it by reference.
            GameHost.Get<GameSaveModule>().WeddingResultData = new WeddingResultData();
            GameSoundControl.SetInstance(CocoMainController.Instance.gameObject.AddComponent<GameSoundControl>());
            // Card prefabs are registered for the mission's card index, which the editor below
            // loads.
            CardPrefabs(mission.WeddingData.index_Card);

            // WeddingDanceSceneManager.LoadCard and LoadGame.
            data.cardEditManager = CardEditor(null);
            // Loads the card for the mission's customer, then hides the editor; the minigame's
            // flow shows it again.
            data.cardEditManager.LoadRightCard(mission.CustomerKey);
            data.cardEditManager.gameObject.SetActive(false);
            data.cardItem = data.cardEditManager.CardItem;

            // The counter and listener are static, so each boot resets the count. Removing before
            // adding keeps one subscription even when a test boots twice, as the flower rule test
            // does.
            s_Finished = 0;
            WeddingSignals.WiddingGameFinishSingal.RemoveListener(OnFinished);
            WeddingSignals.WiddingGameFinishSingal.AddListener(OnFinished);
            return data;
        }

        static int s_Finished;
        static void OnFinished() { s_Finished++; }

        /// <summary>The snapshot part every mini-game holds: the flash mask, the shoot camera and the editor's camera.</summary>
        static WGCardMakerControl CardMaker(Transform parent)
        {
            // Every object the snapshot needs sits under the maker and is set by private field
            // name. Three tests later count the textures it keeps.
            WGCardMakerControl maker = Node<WGCardMakerControl>("CardMaker", parent);
            CardMakerShoot shoot = Node<CardMakerShoot>("shoot", maker.transform);
            shoot.SetCamera(Node<Camera>("shoot_camera", maker.transform));
            Set(maker, "m_ShootControl", shoot);
            Set(maker, "m_MaskImage", Node<Image>("flash", maker.transform));
            Set(maker, "m_ShowImage", Node<RawImage>("show", maker.transform));
            Set(maker, "m_TextureShow", Node<CardEditShootShow>("texture_show", maker.transform));
            Set(maker, "m_UICamera", Node<Camera>("ui_camera", maker.transform));
            return maker;
        }

        /// <summary>Leaves through the editor's OK, as the card editor gives it once the card is filled.</summary>
        static void PressEditorOk(WeddingSceneData data)
        {
            // The OK is hidden until the card is filled, so it is activated here before the click.
            // Two frames let the finish and the save run.
            GameUIScaleButton ok = Get<GameUIScaleButton>(data.cardEditManager, "m_ButtonOk");
            ok.gameObject.SetActive(true);
            Click(ok);
            EngineLoop.RunFrames(2);
        }

        // ---------------------------------------------------------------- J36 bouquet toss

        static WGFlowerSceneManager FlowerScene(out WGFlowerPlayButton ring, out GameObject good, out GameObject bad)
        {
            GameObject sceneRoot = Node("WGFlowerScene");
            // Inactive while wiring, so the scene's start-up runs only after SetActive(true)
            // below, with every field set.
            sceneRoot.SetActive(false);
            Transform root = sceneRoot.transform;
            WGFlowerSceneManager scene = sceneRoot.AddComponent<WGFlowerSceneManager>();

            WGFlowerControl flower = Node<WGFlowerControl>("flower", root);
            GameObject moveRoot = Node("move_root", root);
            Set(flower, "m_MoveRoot", moveRoot);
            Set(flower, "m_MoveParent", Node("move_parent", moveRoot.transform));
            Animator flowerAnimator = Node<Animator>("flower_animator", flower.transform);
            // The flower animator gets a one-second standby clip and a three-second flower clip.
            flowerAnimator.runtimeAnimatorController = Clips("flower_animator", "standby", 1f, "flower", 3f);
            Set(flower, "m_FlowerAnimator", flowerAnimator);

            WGFlowerRoleControl roles = Node<WGFlowerRoleControl>("roles", root);
            Set(roles, "m_Flower", flower);
            Set(roles, "m_MainPalace", Node("main", root).transform);
            Set(roles, "m_DesignPalace", Node("designer", root).transform);
            Transform[] places = new Transform[4];
            // Four bridesmaid places in a row at x = -1.5, -0.5, 0.5 and 1.5, with z = 2.
            for (int i = 0; i < 4; i++)
            {
                places[i] = Node("maid" + i, root).transform;
                places[i].position = new Vector3(i - 1.5f, 0, 2);
            }
            Set(roles, "m_RolePalace", places);
            Set(roles, "m_End", Node("end", Node("end_parent", root).transform).transform);

            GameCountdownControl countdown = Node<GameCountdownControl>("countdown", root);
            Set(countdown, "m_Image", Node<Image>("digit", countdown.transform));
            // The countdown sprites are ordered 3, 2, 1, the order the digits are shown in.
            Set(countdown, "m_CountdownSpriteArray", new Sprite[] { Resources.Load<Sprite>("3"), Resources.Load<Sprite>("2"), Resources.Load<Sprite>("1") });

            Transform ringRoot = Node("ring_root", root).transform;
            // The ring sits under its own root. That root is what PlayFlower waits on, since the
            // root is shown when the ring's turn comes.
            ring = Node<WGFlowerPlayButton>("ring", ringRoot);
            Set(ring, "m_ProcessImage", Node<Image>("process", ring.transform));
            Set(ring, "m_RotateRoot", Node("rotate", ring.transform));
            Set(ring, "m_ScaleRoot", Node("scale", ring.transform));
            Set(ring, "m_Line01", Node<Image>("line01", ring.transform));
            Set(ring, "m_Line02", Node<Image>("line02", ring.transform));

            good = Node("good", root);
            bad = Node("bad", root);
            Set(scene, "m_RoleControl", roles);
            Set(scene, "m_CardMakerControl", CardMaker(root));
            Set(scene, "m_Countdown", countdown);
            Set(scene, "m_PlayButton", ring);
            Set(scene, "m_FinishButton", Node<CocoUINormalButton>("finish", root));
            Set(scene, "m_Good", good);
            Set(scene, "m_Bad", bad);
            sceneRoot.SetActive(true);
            EngineLoop.RunFrames(2);
            return scene;
        }

        /// <summary>Plays the toss up to the ring, taps it after realSeconds (or never, if negative); gives the role control.</summary>
        static WGFlowerRoleControl PlayFlower(float realSeconds, out WeddingSceneData data, out GameObject good, out GameObject bad)
        {
            data = BootWedding();
            WGFlowerPlayButton ring;
            WGFlowerSceneManager scene = FlowerScene(out ring, out good, out bad);
            // The loading-finished signal is what starts the minigame.
            WeddingSignals.WiddingLoadingFinishSingal.Dispatch();

            GameObject ringRoot = ring.transform.parent.gameObject;
            Assert.True(EngineLoop.RunUntil(() => ringRoot.activeSelf));
            // While the ring is shown, the game runs at a time scale of 0.1.
            Assert.Equal(0.1f, Time.timeScale);
            // A negative realSeconds skips the tap entirely, to test the no-tap case.
            if (realSeconds >= 0)
            {
                EngineLoop.RunSeconds(realSeconds);
                Click(ring);
            }
            // Out parameters can't be used inside a lambda in C#, so local copies are captured
            // instead.
            GameObject shown = good, notShown = bad;
            Assert.True(EngineLoop.RunUntil(() => shown.activeSelf || notShown.activeSelf));
            // Once the Good or the Bad object is shown, normal speed is back and the ring is
            // hidden.
            Assert.Equal(1f, Time.timeScale);
            Assert.False(ringRoot.activeSelf);
            return Get<WGFlowerRoleControl>(scene, "m_RoleControl");
        }

        // J36: the timed ring comes in slow motion, a tap late in the shrink is Perfect and the designer catches the
        // bouquet; the snapshot is taken, the card editor opens, and its OK stores the card and finishes the game.
        [Fact]
        public void J36_BouquetToss_PerfectTap_DesignerWins_CardStored_Finishes()
        {
            WeddingSceneData data;
            GameObject good, bad;
            // A tap one second into the ring counts as late in the shrink, which is the Perfect
            // case.
            WGFlowerRoleControl roles = PlayFlower(1.0f, out data, out good, out bad);
            CocoRoleEntity winner = Get<CocoRoleEntity>(roles, "m_WinRole");

            Assert.True(good.activeSelf);
            Assert.Same(Get<CocoRoleEntity>(roles, "m_Designer"), winner);
            Assert.Contains("flower_win", winner.Animation.animator.PlayedStates);

            Assert.True(EngineLoop.RunUntil(() => data.cardEditManager.gameObject.activeInHierarchy));
            // The flower game keeps exactly one snapshot texture.
            Assert.Single(Get<List<Texture>>(FindObject<WGCardMakerControl>(), "m_TextureList"));
            PressEditorOk(data);

            Assert.Equal(1, s_Finished);
            Assert.Same(data.cardItem.m_SaveData, GameHost.Get<GameSaveModule>().WeddingResultData.cardData);
            // Touch is still off when the game finishes.
            Assert.False(CocoMainController.Instance.TouchEnable);
            Assert.Empty(EngineLoop.Exceptions);
        }

        static T FindObject<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        /// <summary>The animator controller at path, as the build holds it, with these clips.</summary>
        static void Controller(string path, params object[] nameAndLength)
        {
            RuntimeAnimatorController controller = Resources.Load<RuntimeAnimatorController>(path);
            // Appends the clips to the shared loaded controller's private clip list, so the states
            // the scene plays have lengths.
            Get<List<AnimationClip>>(controller, "m_Clips").AddRange(Clips(path, nameAndLength).animationClips);
        }

        // ---------------------------------------------------------------- J37 guessing

        static WGGuessingSceneManager GuessingScene(out Dictionary<WGGuessingType, WGGuessingItemButtom> picks)
        {
            // Both cake animators get the same four clips: win and lose of 1.5 seconds, and the
            // two cake clips of 3 seconds.
            Controller("cake_girl_animator", "game_cake_win", 1.5f, "game_cake_lose", 1.5f, "game_cake_01", 3f, "game_cake_02", 3f);
            Controller("cake_boy_animator", "game_cake_win", 1.5f, "game_cake_lose", 1.5f, "game_cake_01", 3f, "game_cake_02", 3f);
            GameObject sceneRoot = Node("WGGuessingScene");
            sceneRoot.SetActive(false);
            Transform root = sceneRoot.transform;
            WGGuessingSceneManager scene = sceneRoot.AddComponent<WGGuessingSceneManager>();

            // The sprite order is scissors, rock, paper, which matches the index each pick gives
            // in Guessing_ResultTable.
            Sprite[] icons = { Resources.Load<Sprite>("scissors"), Resources.Load<Sprite>("rock"), Resources.Load<Sprite>("paper") };
            // The player's hand and the random hand are built the same way and start hidden.
            foreach (string name in new[] { "m_PlayButton", "m_ButtonRandom" })
            {
                WGGPlayButton hand = Node<WGGPlayButton>(name, root);
                Set(hand, "m_Icon", Node<Image>("icon", hand.transform));
                Set(hand, "m_End", Node("end", root).transform);
                Set(hand, "m_SpriteArray", icons);
                hand.gameObject.SetActive(false);
                Set(scene, name, hand);
            }
            GameObject buttonRoot = Node("buttons", root);
            picks = new Dictionary<WGGuessingType, WGGuessingItemButtom>();
            foreach (WGGuessingType type in new[] { WGGuessingType.Scissors, WGGuessingType.Rock, WGGuessingType.Paper })
            {
                // Each pick button is named after its type and carries that type as its data.
                picks[type] = Node<WGGuessingItemButtom>(type.ToString(), buttonRoot.transform);
                picks[type].ButtonData = type;
            }
            Set(scene, "m_ButtonRoot", buttonRoot);

            WGGRoleControl roles = Node<WGGRoleControl>("roles", root);
            Set(roles, "m_RolePalace", Node("place", root).transform);
            Set(roles, "m_CakeRoot", Node("cake", root).transform);
            Set(roles, "m_CakeAnimator", Node<Animator>("cake_animator", root));
            Animation eat = Node<Animation>("cake_eat", root);
            eat.clip = new AnimationClip { name = "cake_eat", length = 5f };
            Set(roles, "m_CakeEatAnimation", eat);
            foreach (string name in new[] { "m_GirlMask", "m_BoyMask" })
            {
                GameObject faceMask = Node(name, root);
                // Each face mask gets a skinned face renderer with its own material.
                Node<SkinnedMeshRenderer>("face", faceMask.transform).material = new Material(Shader.Find("Standard"));
                Set(roles, name, faceMask);
            }
            Set(scene, "m_RoleControl", roles);
            Set(scene, "m_CardMaker", CardMaker(root));
            Set(scene, "m_CompleteButton", Node<GameUIScaleButton>("complete", root));
            foreach (string name in new[] { "m_LeftPalace", "m_RightPalace", "m_IamgeDraw", "m_ImageWin", "m_Tittle" })
                Set(scene, name, Node(name, root));
            // The Rock button serves as the target transform.
            Set(scene, "_targetTrans", picks[WGGuessingType.Rock].transform);
            sceneRoot.SetActive(true);
            EngineLoop.RunFrames(2);
            return scene;
        }

        // J37: the player picks rock, the opponent's hand spins to a random pick, the result follows the rock-paper-
        // scissors rule and the couple acts it out (cake smash or shared cake); the card editor's OK finishes.
        [Fact]
        public void J37_Guessing_PickPlaysResultByRule_CardStored_Finishes()
        {
            WeddingSceneData data = BootWedding();
            Dictionary<WGGuessingType, WGGuessingItemButtom> picks;
            WGGuessingSceneManager scene = GuessingScene(out picks);
            WeddingSignals.WiddingLoadingFinishSingal.Dispatch();
            EngineLoop.RunSeconds(0.5f);

            Click(picks[WGGuessingType.Rock]);
            // The second tap is ignored: the right type stays Rock, so a pick is taken only once.
            Click(picks[WGGuessingType.Paper]);
            Assert.Equal(WGGuessingType.Rock, Get<WGGuessingType>(scene, "m_RightType"));
            WGGuessingType left = Get<WGGuessingType>(scene, "m_LeftType");
            Assert.True(EngineLoop.RunUntil(() => data.cardEditManager.gameObject.activeInHierarchy));

            WGGRoleControl roles = Get<WGGRoleControl>(scene, "m_RoleControl");
            IList<string> boy = Get<CocoRoleEntity>(roles, "m_LeftRole").Animation.animator.PlayedStates;
            // With Rock on the right: Rock on the left is a draw, where the couple eats the cake.
            // Paper on the left wins for the left role, and Scissors on the left loses. These
            // match the table in Guessing_ResultTable.
            string expected = left == WGGuessingType.Rock ? "game_eatcake" : left == WGGuessingType.Paper ? "game_cake_win" : "game_cake_lose";
            Assert.Contains(expected, boy);
            Assert.Single(Get<List<Texture>>(FindObject<WGCardMakerControl>(), "m_TextureList"));

            PressEditorOk(data);
            Assert.Equal(1, s_Finished);
            Assert.Same(data.cardItem.m_SaveData, GameHost.Get<GameSaveModule>().WeddingResultData.cardData);
            Assert.Empty(EngineLoop.Exceptions);
        }

        // ---------------------------------------------------------------- J38 photo session

        static WGPhotoSceneManager PhotoScene(out List<WGPhotoItemButton> poses, out PhotoSelectTypeItem[] kinds)
        {
            for (int i = 1; i <= 3; i++)
                foreach (string who in new[] { "girl", "boy" })
                    Controller("wgphoto_002_" + who + "_animator", string.Format("photopose_002_{0:D3}", i), 3f);
            Transform prefabs = Node("CameraPrefabs").transform;
            // The template root is inactive, so the registered camera prefab doesn't run while it
            // waits in the scene.
            prefabs.gameObject.SetActive(false);
            CameraAnimationControl cameraAnimation = Node<CameraAnimationControl>("camera@camera_pose_01", prefabs);
            cameraAnimation.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "camera_pose_01", length = 2f };
            Node("camera", cameraAnimation.transform);
            Node("cameratarget", cameraAnimation.transform);
            // Registered under the name "camera@camera_pose_01", so loading that name returns this
            // camera rig with its two-second clip.
            Resources.AddPrefab("camera@camera_pose_01", cameraAnimation.gameObject);
            GameObject sceneRoot = Node("WGPhotoScene");
            sceneRoot.SetActive(false);
            Transform root = sceneRoot.transform;
            WGPhotoSceneManager scene = sceneRoot.AddComponent<WGPhotoSceneManager>();

            WGPhotoRoleControl roles = Node<WGPhotoRoleControl>("roles", root);
            Set(roles, "m_MainPalace", Node("main", root).transform);
            Set(roles, "m_RolePalace", Node("attendants", root).transform);
            Set(roles, "m_CameramanRoot", Node("cameraman", root));
            Animator photoAnimation = Node<Animator>("photo_animation", root);
            Set(roles, "m_PhotoAnimation", photoAnimation);
            Set(scene, "m_PhotoAnimation", photoAnimation);
            Set(scene, "m_RoleControl", roles);

            WeddingCameraControl cameraControl = Node<WeddingCameraControl>("camera_control", root);
            Camera main = Node<Camera>("main_camera", root);
            Set(cameraControl, "m_MainCamera", main);
            Set(cameraControl, "m_DefaultPalace", Node("default", root).transform);
            Set(scene, "m_CameraControl", cameraControl);
            Set(scene, "m_MainCamera", main);
            Set(scene, "m_ShootCamera", Node<Camera>("shoot_camera", root));

            GameObject uiRoot = Node("poses", root);
            poses = new List<WGPhotoItemButton>();
            // Three couple poses (Type_02, indexes 1 to 3) are followed by three poses of other
            // types. sortIndex numbers the buttons 1 to 6.
            WGPhotoType[] types = { WGPhotoType.Type_02, WGPhotoType.Type_02, WGPhotoType.Type_02, WGPhotoType.Type_06, WGPhotoType.Type_0104, WGPhotoType.Type_0204 };
            int[] indexes = { 1, 2, 3, 1, 1, 1 };
            for (int i = 0; i < types.Length; i++)
            {
                WGPhotoItemButton pose = Node<WGPhotoItemButton>("pose" + i, uiRoot.transform);
                pose.ButtonData = new WGPhotoItemData { type = types[i], index = indexes[i], sortIndex = i + 1 };
                Set(pose, "m_SelectedObj", Node("selected", pose.transform));
                Set(pose, "m_GreyMat", new Material(Shader.Find("Standard")));
                poses.Add(pose);
            }
            Set(scene, "m_UIRoot", uiRoot);
            Transform[] spots = new Transform[7];
            // Seven empty transforms fill the shoot position array.
            for (int i = 0; i < spots.Length; i++) spots[i] = Node("spot" + i, root).transform;
            Set(scene, "m_CameraShootPositionArray", spots);
            Set(scene, "m_DefaultTrans", Node("default_view", root).transform);
            Set(scene, "m_ShootTrans", Node("shoot_view", root).transform);
            Set(scene, "m_CameraRoot", Node("camera_root", root));
            Set(scene, "m_ButtonPhoto", Node<CocoUINormalButton>("photo", root));
            Set(scene, "m_ButtonFinish", Node<GameUIScaleButton>("finish", root));
            Set(scene, "m_CardMakerControl", CardMaker(root));

            PhotoSelectTypeView select = Node<PhotoSelectTypeView>("select_type", root);
            GameObject kindRoot = Node("kinds", select.transform);
            kinds = new PhotoSelectTypeItem[2];
            for (int i = 0; i < 2; i++)
            {
                kinds[i] = Node<PhotoSelectTypeItem>("kind" + i, kindRoot.transform);
                // The first kind is the couple shoot (Double) and the second is Friends.
                kinds[i].ButtonData = i == 0 ? PhotoType.Double : PhotoType.Friends;
            }
            Set(select, "m_ShowRoot", Node("show", select.transform));
            Set(select, "m_ButtonRoot", kindRoot);
            Set(select, "m_SelectObj", Node("selected", select.transform));
            Set(scene, "m_SelectTypeView", select);
            sceneRoot.SetActive(true);
            EngineLoop.RunFrames(2);
            return scene;
        }

        // J38: the couple shoot is picked, only the couple poses are offered, each of the three poses is shot once
        // (the pose disabled after), the three photos go to the card editor and its OK stores the card and finishes.
        [Fact]
        public void J38_PhotoSession_CoupleShootThreePoses_CardStored_Finishes()
        {
            WeddingSceneData data = BootWedding();
            List<WGPhotoItemButton> poses;
            PhotoSelectTypeItem[] kinds;
            WGPhotoSceneManager scene = PhotoScene(out poses, out kinds);
            WeddingSignals.WiddingLoadingFinishSingal.Dispatch();
            EngineLoop.RunSeconds(2f);

            // Picking the couple kind leaves only the first three pose buttons active.
            Click(kinds[0]);
            EngineLoop.RunSeconds(1f);
            Assert.Equal(new[] { true, true, true, false, false, false }, poses.ConvertAll(p => p.gameObject.activeSelf).ToArray());
            for (int i = 0; i < 3; i++)
            {
                Click(poses[i]);
                // Each pose plays through; the loop waits until the scene's m_InPlay flag is false
                // before the next tap.
                Assert.True(EngineLoop.RunUntil(() => !Get<bool>(scene, "m_InPlay")));
            }
            // A shot pose stops taking clicks.
            Assert.False(poses[0].handleClick || poses[1].handleClick);

            Assert.True(EngineLoop.RunUntil(() => data.cardEditManager.gameObject.activeInHierarchy));
            // One texture is kept per shot pose, three in all.
            Assert.Equal(3, Get<List<Texture>>(FindObject<WGCardMakerControl>(), "m_TextureList").Count);
            PressEditorOk(data);
            Assert.Equal(1, s_Finished);
            Assert.Same(data.cardItem.m_SaveData, GameHost.Get<GameSaveModule>().WeddingResultData.cardData);
            Assert.Empty(EngineLoop.Exceptions);
        }

        // ---------------------------------------------------------------- rules

        // The ring's timing rule: an early tap is Good (a bridesmaid catches), no tap falls back to Good too.
        [Fact]
        public void Flower_EarlyTapOrNoTap_IsGood_BridesmaidWins()
        {
            WeddingSceneData data;
            GameObject good, bad;
            // 0.1 is an early tap and -1 is no tap; both end with the Bad object shown and a
            // bridesmaid from the girl list as the winner.
            foreach (float tap in new[] { 0.1f, -1f })
            {
                WGFlowerRoleControl roles = PlayFlower(tap, out data, out good, out bad);
                Assert.True(bad.activeSelf);
                Assert.Contains(Get<CocoRoleEntity>(roles, "m_WinRole"), Get<List<CocoRoleEntity>>(roles, "girlList"));
            }
        }

        // The guessing result table, with the sprite index of each pick.
        [Fact]
        public void Guessing_ResultTable()
        {
            WGGuessingSceneManager scene = Node<WGGuessingSceneManager>("guessing");
            // GetResult is non-public, so it is called through reflection after both types are
            // set.
            MethodInfo result = typeof(WGGuessingSceneManager).GetMethod("GetResult", BindingFlags.Instance | BindingFlags.NonPublic);
            WGGuessingType[] all = { WGGuessingType.Scissors, WGGuessingType.Rock, WGGuessingType.Paper };
            // Row l and column r give the result for the left and right picks. For example, left
            // Scissors and right Rock read row 0, word 1: "Right".
            string[] table = { "Draw Right Left", "Left Draw Right", "Right Left Draw" };
            for (int l = 0; l < 3; l++)
                for (int r = 0; r < 3; r++)
                {
                    Set(scene, "m_LeftType", all[l]);
                    Set(scene, "m_RightType", all[r]);
                    Assert.Equal(table[l].Split(' ')[r], result.Invoke(scene, null).ToString());
                }
            // GetIndex gives Scissors 0, Rock 1 and Paper 2.
            Assert.Equal(new[] { 0, 1, 2 }, Array.ConvertAll(all, t => t.GetIndex()));
        }

        // The time tables as the games read them: flower a list of delays, guessing one list per result.
        [Fact]
        public void TimeTables_ReadAsTheGamesReadThem()
        {
            // Both tables are parsed with LitJson as the games read them: flower as one array of
            // delays, guessing as three arrays.
            float[] flower = LitJson.JsonMapper.ToObject<float[]>(Resources.Load<TextAsset>("flower_time").text);
            float[][] guessing = LitJson.JsonMapper.ToObject<float[][]>(Resources.Load<TextAsset>("guessing_time").text);
            Assert.NotEmpty(flower);
            Assert.Equal(3, guessing.Length);
            Assert.All(guessing, delays => Assert.NotEmpty(delays));
            // Flower config item 1 has a ring time of 1.5, and item 40 has a minimum time of 0.4.
            Assert.Equal(1.5f, GLDFlowerConfigData.GetItemData(1).buttonTime);
            Assert.Equal(0.4f, GLDFlowerConfigData.GetItemData(40).minTime);
        }
    }
}
