/*
 * Builds the dress-up and makeup scenes from code and drives them with taps, checking worn items,
 * saved task data, camera positions, lock labels and role switching. DressHost registers the
 * popup, category and item prefabs by path, then builds an inactive scene root, wires the role,
 * camera and background controls into the scene manager, and only then activates it and runs the
 * engine for two seconds. Each test sets up its mission or purchases before building the scene,
 * because the scene reads that state as it starts. After every test, Dispose checks that the
 * engine raised no exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Common;
using Game.Dressup;
using Game.Makeup;
using Game.Task;
using TabTale;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;
using LabelState = ZenmeNia.CocoLockableStateControl.LabelState;
using static Game.Tests.SceneHost;

namespace Game.Tests
{
    /// <summary>The host's part for the dress-up and makeup scenes: their prefabs and scene objects as they are held.</summary>
    internal static class DressHost
    {
        /// <summary>A lock state child with its labels, as the item and category prefabs hold it.</summary>
        public static void LockState(Transform button)
        {
            // The control sits on a child named "state" under the button, so tests reach it with
            // GetComponentInChildren rather than on the button itself.
            GameButtonStateControl state = Node<GameButtonStateControl>("state", button);
            // The label objects are given by field name; the level label is set on its own to a
            // Text child named "level", from which the lock label test reads "Day.N".
            Objects(state, "m_GetLabel", "m_PriceLabel", "m_LockLabel", "m_GetFreeLabel", "m_LevelShowObj");
            Set(state, "m_LevelLabel", Node<Text>("level", state.transform));
        }

        /// <summary>The parts a popup prefab shares: item scroll, slide anchors, role tabs and the V button.</summary>
        public static void Popup(GameView popup, string category)
        {
            // The category scroll field is named by the caller so each popup type fills its own
            // field; the dress-up popup passes "_categoryScroll".
            Objects(popup, category, "_popupScaleParent", "_showTrans", "_hideTrans", "_vButtonGrey");
            Set(popup, "_showTrans", Get<Transform>(popup, "_showTrans"));
            CocoScrollControl scroll = Node<CocoScrollControl>("_itemScroll", popup.transform);
            // The scroll control's object also gets a ScrollRect, and its grid child is set to
            // three columns.
            scroll.gameObject.AddComponent<ScrollRect>();
            Node<GridLayoutGroup>("grid", scroll.transform).constraintCount = 3;
            Set(popup, "_itemScroll", scroll);
            // Four tab fields are filled from two child names: a field containing "girl" uses the
            // "girl" child and the rest use "boy". A field containing "Hide" is set inactive, so
            // for example "_girlHideButton" starts hidden while "_girlButton" starts shown.
            foreach (string tab in new[] { "_girlButton", "_girlHideButton", "_boyButton", "_boyHideButton" })
            {
                CocoUINormalButton button = Node<CocoUINormalButton>(tab.Contains("girl") ? "girl" : "boy", popup.transform);
                button.gameObject.SetActive(!tab.Contains("Hide"));
                Set(popup, tab, button);
            }
            // The V button's child name follows the popup type: the dress-up popup gets
            // "dressupVbutton", which J26 taps to complete the task, and any other popup gets
            // "dressupClose".
            Set(popup, "_vButton", Node<GameUIScaleButton>(popup is GameDressupPopupView ? "dressupVbutton" : "dressupClose", popup.transform));
        }

        /// <summary>
        /// Registers the item button prefab at the path with its three images and a lock state
        /// child, the same shape the lock tests build by hand.
        /// </summary>
        public static void ItemButtonPrefab(string path)
        {
            GameDressupItemButton item = Prefab(path).AddComponent<GameDressupItemButton>();
            Fields<Image>(item, "_icon", "_iconOutline", "_selectIcon");
            LockState(item.transform);
        }

        /// <summary>
        /// Same shape as the dress-up item button, but with the makeup button's own field names;
        /// the dress-up scene uses it for the bouquet items.
        /// </summary>
        public static void MakeupItemPrefab(string path)
        {
            MakeupItemButton item = Prefab(path).AddComponent<MakeupItemButton>();
            Fields<Image>(item, "m_Icons", "_iconsOutline", "m_selectedIcon");
            LockState(item.transform);
        }

        /// <summary>
        /// Shared by every category button prefab: the icon and its background image, plus the lock
        /// state child that shows Get, GetFree or a price.
        /// </summary>
        public static void CategoryFields(Component button)
        {
            Fields<Image>(button, "_icon", "_iconBg");
            LockState(button.transform);
        }

        /// <summary>
        /// Registers every prefab the dress-up popup builds from, so it must run before the scene
        /// root is activated.
        /// </summary>
        private static void DressupPrefabs()
        {
            GameDressupPopupView popup = Prefab("dressupPopup").AddComponent<GameDressupPopupView>();
            Popup(popup, "_categoryScroll");
            Set(popup, "_girlText", new[] { Node<Text>("g0", popup.transform), Node<Text>("g1", popup.transform) });
            Set(popup, "_boyText", new[] { Node<Text>("b0", popup.transform), Node<Text>("b1", popup.transform) });
            CategoryFields(Prefab("button/dressupCategory").AddComponent<GameDressupCategoryButton>());
            ItemButtonPrefab("button/dressupItem");
            MakeupItemPrefab("prefabs/Dressupup_Item_Bouquets");
        }

        /// <summary>Enters the scene as the task does and creates the dress-up scene as it is held; runs until the popup is in.</summary>
        public static GameDressupSceneManager DressupScene(bool secondary = false)
        {
            // The scene ID is set first, as the task flow does; secondary picks the scene where
            // the bridesmaid and groomsman are dressed.
            CocoMainController.EnterScene(secondary ? CocoSceneID.DressUpSecondary : CocoSceneID.DressUp);
            DressupPrefabs();
            GameObject root = Node("GameDressupSceneManager");
            // The root stays inactive while components are added and wired, so Unity runs their
            // Awake and OnEnable only at the activation below, after every field is set.
            root.SetActive(false);
            GameDressupSceneManager scene = root.AddComponent<GameDressupSceneManager>();
            DressupRoleControl roles = Node<DressupRoleControl>("roles", root.transform);
            Objects(roles, "_girlOriginPos", "_girlHidePos", "_boyOriginPos", "_boyHidePos", "_rotateCenter");
            // All four point lists share one path that starts and ends at the origin with a left
            // and a right point between.
            Vector3[] path = { Vector3.zero, Vector3.left, Vector3.right, Vector3.zero };
            foreach (string name in new[] { "_pointList1", "_pointList2", "_pointList1Reverse", "_pointList2Reverse" }) Set(roles, name, path);
            Set(roles, "_isSecondaryRole", secondary);
            // The camera control lives on the Camera's own object, so tests get the Camera through
            // GetComponent on the control.
            DressupCameraControl camera = Node<Camera>("Main Camera", root.transform).gameObject.AddComponent<DressupCameraControl>();
            Objects(camera, "_cameraPosShoesGirl", "_cameraPosShoesBoy", "_cameraPosEarrings", "_cameraPosTie");
            // Only these two anchors get distinct positions, so tests can tell where a category
            // tab moved the camera: (0, 0.2, 2) for the groom's shoes and (0, 1.4, 2) for the tie.
            Get<Transform>(camera, "_cameraPosShoesBoy").position = new Vector3(0, 0.2f, 2);
            Get<Transform>(camera, "_cameraPosTie").position = new Vector3(0, 1.4f, 2);
            Fields<Canvas>(camera, "_bgCanvas");
            DressupBgControl bg = Node<DressupBgControl>("bg", root.transform);
            Objects(bg, "_bgFrontLeft", "_bgFrontRight", "_bgMiddleWall", "_bgFloor", "_bgBackWall", "_anchorLeft", "_anchorLeft_Hide",
                "_anchorRight", "_anchorRight_Hide", "_anchorMiddle_Right", "_anchorMiddle_Left", "_anchorBack_Right", "_anchorBack_Left");
            Set(scene, "_dressupRoleControl", roles);
            Set(scene, "_dressupCameraControl", camera);
            Set(scene, "_dressupBgControl", bg);
            Set(scene, "_mainCamera", camera);
            Set(scene, "_uiCamera", Node<Camera>("UICamera", root.transform));
            Set(scene, "_uiRoot", Node("UIRoot", root.transform));
            Set(scene, "_isSecondaryRole", secondary);
            // Activation starts the scene manager with everything wired; the two seconds of engine
            // time let the popup slide in before the caller taps anything.
            root.SetActive(true);
            EngineLoop.RunSeconds(2f);
            return scene;
        }

        public static string Saved()
        {
            // Returns the saved task record file as raw text, so tests can search it for dress ids
            // or JSON fragments such as "\"BouquetIndex\":2".
            return File.ReadAllText(StateModel<TaskRecordData>.StatePath("TaskRecordState"));
        }
    }

    public class DressupTests : IDisposable
    {
        /// <summary>
        /// xUnit creates one instance per test and disposes it afterwards, so an engine exception
        /// raised during any test fails that test.
        /// </summary>
        public void Dispose()
        {
            CheckNoEngineExceptions();
        }

        // J26: the groom's task opens the scene on the groom; a category tab zooms the camera; a tapped item is worn,
        // saved into the task's role data and ticks the target; the bride tab switches role; V completes the task
        // and the next task's scene is entered.
        [Fact]
        public void J26_GroomTask_CategoryZoom_ItemWornSavedTicked_SwitchRole_Complete()
        {
            // The groom task comes first and a makeup task second, so completing task 0 with V
            // moves on to the MakeUp scene.
            TaskSystem mission = Mission(0, TaskWithTarget(TaskType.GroomSaloon, "shoes"), TaskWithTarget(TaskType.BeautyArtist, "Lipstick"));
            DressHost.DressupScene();
            CocoRoleControl roles = GameHost.Get<CocoRoleControl>();
            CocoRoleEntity groom = GameHost.Get<GameCoupleControl>().Boy;
            Assert.Same(groom, roles.CurRole);
            // Names are sorted so the check does not depend on the order FindObjectsOfType
            // returns.
            Assert.Equal(new[] { "jacket", "pants", "shirt", "shoes", "tie" }, UnityEngine.Object.FindObjectsOfType<GameDressupCategoryButton>().Select(b => b.name).OrderBy(n => n));

            Tap(FindNamed<GameDressupCategoryButton>("shoes"));
            Camera camera = UnityEngine.Object.FindObjectOfType<DressupCameraControl>().GetComponent<Camera>();
            Assert.Equal(new Vector3(0, 0.2f, 2), camera.transform.position);

            GameDressupItemButton shoes = FindNamed<GameDressupItemButton>("bridegroom_shoes_001_01");
            Tap(shoes);
            // One tap has several effects: the item is worn, the button is selected, the id is in
            // the role data and the save file, and the shoes target is ticked.
            Assert.True(groom.Dress.ItemIsDressed("bridegroom_shoes_001_01"));
            Assert.True(shoes.IsSelect);
            Assert.Contains("bridegroom_shoes_001_01", groom.GetComponent<CharacterBindInfo>().GameRoleDB.CharacterDressDatas);
            Assert.Contains("bridegroom_shoes_001_01", DressHost.Saved());
            Assert.True(mission.TaskItemsList[0].TaskTargetItems[0].Complete);
            // The target's reaction is the groom's own shoe pose.
            Assert.Contains(AnimationConfig.DU_SHOES_PLAYER02, groom.Animation.PlayedAnimations);
            Assert.DoesNotContain(AnimationConfig.DU_SHOES_PLAYER01, groom.Animation.PlayedAnimations);

            Tap(FindNamed<CocoUINormalButton>("girl"), 3f);
            Assert.Same(GameHost.Get<GameCoupleControl>().Girl, roles.CurRole);
            Assert.Contains("veil", UnityEngine.Object.FindObjectsOfType<GameDressupCategoryButton>().Select(b => b.name));

            Tap(FindNamed<GameUIScaleButton>("dressupVbutton"));
            Assert.True(mission.TaskItemsList[0].TaskCompleteState);
            Assert.Equal(CocoSceneID.MakeUp, GameHost.Get<GameGlobalData>().CurSceneID);

            // The next start builds the groom from the saved role data, in the shoes he was given.
            GameHost.Restart();
            GameCoupleControl couple = GameHost.Get<GameCoupleControl>();
            couple.GetOrCreateCouple(TodayMission(), false);
            Assert.True(couple.Boy.Dress.ItemIsDressed("bridegroom_shoes_001_01"));
        }

        // J27: an RV category opens only when the ad stand-in reports a watched video, and only for this visit;
        // an IAP item opens the store and is worn only after the test's own purchase.
        [Fact]
        public void J27_RvCategory_NeedsWatchedAd_IapItem_NeedsPurchase()
        {
            Mission(0, TaskWithTarget(TaskType.GroomSaloon, "tie"));
            PsdkRewardedAdsService ads = PSDKMgr.Instance.GetRewardedAdsService();
            // With an ad available, the RV tie category shows the GetFree label before any tap.
            ads.AdAvailable = true;
            DressHost.DressupScene();
            CocoRoleEntity groom = GameHost.Get<CocoRoleControl>().CurRole;
            GameDressupCategoryButton tie = FindNamed<GameDressupCategoryButton>("tie");
            GameButtonStateControl tieLock = tie.GetComponentInChildren<GameButtonStateControl>();
            Assert.Equal(LabelState.GetFree, tieLock.CurLabelState);

            Tap(tie); // the video is shown but not watched to the end
            // The ad was used up, and no tie items were listed because the category stayed locked.
            Assert.False(ads.AdAvailable);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<GameDressupItemButton>(), b => b.name.Contains("tie"));

            // The second try has a watched video, so the category unlocks, its label goes to None,
            // and the camera moves to the tie anchor.
            ads.AdAvailable = ads.NextAdWatched = true;
            Tap(tie);
            Assert.Equal(LabelState.None, tieLock.CurLabelState);
            Assert.Equal(new Vector3(0, 1.4f, 2), UnityEngine.Object.FindObjectOfType<DressupCameraControl>().transform.position);
            Tap(FindNamed<GameDressupItemButton>("bridegroom_tie_002_01"));
            Assert.True(groom.Dress.ItemIsDressed("bridegroom_tie_002_01"));

            // Jacket order 1 is an IAP item: the tap opens the store; it is worn after the purchase.
            Tap(FindNamed<GameDressupCategoryButton>("jacket"));
            Tap(FindNamed<GameDressupItemButton>("bridegroom_jacket_002_01"));
            // The IAP item's tap shows a popup and does not put the jacket on.
            Assert.True(CocoMainController.isPopupShowing);
            Assert.False(groom.Dress.ItemIsDressed("bridegroom_jacket_002_01"));
            PSDKMgr.Instance.GetBillingService().ApprovePurchases = true;
            // After the purchase, switching to pants and back to jacket rebuilds the item list, so
            // the jacket button reflects the unlock before it is tapped.
            GameHost.Get<CocoStoreControl>().Buy(CocoStoreID.OnceItemPack);
            Tap(FindNamed<GameDressupCategoryButton>("pants"));
            Tap(FindNamed<GameDressupCategoryButton>("jacket"));
            Tap(FindNamed<GameDressupItemButton>("bridegroom_jacket_002_01"));
            Assert.True(groom.Dress.ItemIsDressed("bridegroom_jacket_002_01"));

            GroupItemStateModel group = GameHost.Get<GroupItemStateModel>();
            CocoMainController.EnterScene(CocoSceneID.Map);
            // Leaving for the map shows that the video unlock is not recorded as a purchase of
            // "tie".
            Assert.False(group.IsItemPurchased("tie"));
        }

        // The tie and shirt rule: over a loose shirt (001) the tie is worn in its "_a" form, a tight shirt puts the
        // plain tie back; taking the shirt off is allowed. Owning No Ads opens the RV categories.
        [Fact]
        public void TieFollowsShirtFit()
        {
            Mission(0, TaskWithTarget(TaskType.GroomSaloon, "tie"));
            PSDKMgr.Instance.GetBillingService().ApprovePurchases = true;
            // No Ads is bought before the scene is built, so the RV tie category is already open
            // when the test taps it.
            GameHost.Get<CocoStoreControl>().Buy(CocoStoreID.NoAds);
            DressHost.DressupScene();
            CocoRoleEntity groom = GameHost.Get<CocoRoleControl>().CurRole;
            Tap(FindNamed<GameDressupCategoryButton>("shirt"));
            Tap(FindNamed<GameDressupItemButton>("bridegroom_shirt_001"));
            Tap(FindNamed<GameDressupCategoryButton>("tie"));
            GameDressupItemButton tie = FindNamed<GameDressupItemButton>("bridegroom_tie_001_01");
            Tap(tie);
            // The filter keeps the worn order: shirt 001 is loose, so the tapped tie
            // "bridegroom_tie_001_01" is worn and saved as "bridegroom_tie_001_a_01", while its
            // button still counts as selected.
            Assert.Equal(new[] { "bridegroom_shirt_001", "bridegroom_tie_001_a_01" }, groom.Dress.GetAllDressIds().Where(id => id.Contains("shirt") || id.Contains("tie")));
            Assert.True(tie.IsSelect);
            Assert.Contains("bridegroom_tie_001_a_01", groom.GetComponent<CharacterBindInfo>().GameRoleDB.CharacterDressDatas);

            Tap(FindNamed<GameDressupCategoryButton>("shirt"));
            Tap(FindNamed<GameDressupItemButton>("bridegroom_shirt_002"));
            // Shirt 002 is tight, so the tie goes back to its plain id.
            Assert.Equal(new[] { "bridegroom_shirt_002", "bridegroom_tie_001_01" }, groom.Dress.GetAllDressIds().Where(id => id.Contains("shirt") || id.Contains("tie")));
            // Tapping the worn shirt again takes it off, and the plain tie stays on.
            Tap(FindNamed<GameDressupItemButton>("bridegroom_shirt_002"));
            Assert.Equal(new[] { "bridegroom_tie_001_01" }, groom.Dress.GetAllDressIds().Where(id => id.Contains("shirt") || id.Contains("tie")));
        }

        // J26/J28 secondary: the bridesmaid and groomsman are made for the scene; a bouquet goes into the bridesmaid's
        // hand, is kept on the mission and ticks the Bridesmaids target; her dress is saved into the secondary data.
        [Fact]
        public void J26_Secondary_BridesmaidBouquetAndDress()
        {
            TaskSystem mission = Mission(0, TaskWithTarget(TaskType.Bridesmaids, "bouquets"), TaskWithTarget(TaskType.BestMan, "shoes"));
            PSDKMgr.Instance.GetBillingService().ApprovePurchases = true;
            GameHost.Get<CocoStoreControl>().Buy(CocoStoreID.NoAds);
            DressHost.DressupScene(true);
            CocoRoleEntity maid = GameHost.Get<CocoRoleControl>().CurRole;
            // In the secondary scene the current role is not the bride.
            Assert.NotSame(GameHost.Get<GameCoupleControl>().Girl, maid);

            // An unselected item is chosen so the tap puts it on rather than taking it off.
            GameDressupItemButton dress = UnityEngine.Object.FindObjectsOfType<GameDressupItemButton>().First(b => !b.IsSelect && b.DressupItemData.order % 2 == 0);
            Tap(dress);
            Assert.True(maid.Dress.ItemIsDressed(dress.name));
            // The bridesmaid's dress goes into the mission's secondary role data, not into the
            // couple's data.
            Assert.Contains(dress.name, mission.GameSecondaryRoleDb.BridesmaidData.CharacterDressDatas);

            Tap(FindNamed<GameDressupCategoryButton>("bouquets"));
            Tap(FindNamed<MakeupItemButton>("Bouquets_2"));
            // The right hand bone must hold exactly one child: tapping "Bouquets_2" puts
            // "bouquets_002" there, stores index 2 on the mission, saves it, and ticks the
            // Bridesmaids target.
            Assert.Equal("bouquets_002", Assert.Single(maid.Body.GetBone(CocoRoleBoneID.Hand_Right).Cast<Transform>()).name);
            Assert.Equal(2, mission.BouquetIndex);
            Assert.Contains("\"BouquetIndex\":2", DressHost.Saved());
            Assert.True(mission.TaskItemsList[0].TaskTargetItems[0].Complete);
        }

        /// <summary>
        /// Builds a bare object named for the item id with a lock state child and initialises it
        /// from the data and model, so labels can be checked with no scene.
        /// </summary>
        static GameButtonStateControl LockButton(CocoLockableItemData data, ICocoLockStateModel model)
        {
            GameObject go = new GameObject(data.itemId);
            DressHost.LockState(go.transform);
            GameButtonStateControl control = go.GetComponentInChildren<GameButtonStateControl>();
            control.InitState(data, model);
            return control;
        }

        // Label states: free is Get, a priced item shows Price until bought, a level item shows "Day.N" until that
        // day; the skip-RV debug popup is off by default.
        [Fact]
        public void LockLabels_FreePriceLevel()
        {
            BootWithMission();
            // A new model with nothing bought, shared by every button below.
            GroupItemStateModel group = new GroupItemStateModel();
            Assert.Equal(LabelState.Get, LockButton(new CocoLockableItemData { itemId = "free", lockType = CocoLockType.Non }, group).CurLabelState);
            GameButtonStateControl priced = LockButton(new CocoLockableItemData { itemId = "priced", lockType = CocoLockType.Non, price = 5 }, group);
            Assert.Equal(LabelState.Price, priced.CurLabelState);
            // After Work, UpdateState reads the model again, and the priced item's label goes from
            // Price to None.
            priced.Work();
            priced.UpdateState();
            Assert.Equal(LabelState.None, priced.CurLabelState);
            // A level 13 item shows the Level label with the text "Day.13", while a level 1 item
            // shows Get like a free item.
            GameButtonStateControl level = LockButton(new CocoLockableItemData { itemId = "day", lockType = CocoLockType.Level, level = 13 }, group);
            Assert.Equal(LabelState.Level, level.CurLabelState);
            Assert.Equal("Day.13", level.LevelLabel.GetComponentInChildren<Text>(true).text);
            Assert.Equal(LabelState.Get, LockButton(new CocoLockableItemData { itemId = "day1", lockType = CocoLockType.Level, level = 1 }, group).CurLabelState);
            // The debug switch that skips the RV popup must be off by default.
            Assert.False(CocoDebugSettingsData.Instance.IsSkipRVPopupEnabled);
        }

        // The lock table: one digit per item order; out of range is free.
        [Fact]
        public void LockTable_ReadsOneDigitPerOrder()
        {
            // Order 0 of the bride's dress is free and order 1 of the groom's tie is IAP; order 48
            // of the tie is beyond the table and so is free.
            Assert.Equal(CocoLockType.Non, DressupItemLockTypeTool.GetItemLockType(TaskType.BridalSaloon, "dress", 0));
            Assert.Equal(CocoLockType.IAP, DressupItemLockTypeTool.GetItemLockType(TaskType.GroomSaloon, "tie", 1));
            Assert.Equal(CocoLockType.Non, DressupItemLockTypeTool.GetItemLockType(TaskType.GroomSaloon, "tie", 48));
            // Makeup items use their own table: order 3 is IAP.
            Assert.Equal(CocoLockType.IAP, DressupItemLockTypeTool.GetMakeupItemLockType(3));
            // Non and None compare equal, so either name means an unlocked item.
            Assert.Equal(CocoLockType.None, CocoLockType.Non);
        }

        // J28: the couple is built from the mission's role data, cached per customer, and switched between outfits.
        [Fact]
        public void J28_Couple_BuiltFromRoleDb_CachedAndSwitched()
        {
            TaskSystem mission = BootWithMission();
            GameRoleDB girlDb = GameRoleDB.CreateRoleDB(GameRoleID.Girl);
            girlDb.CharacterDressDatas.Add("bride_dress_001_01");
            girlDb.CharacterBasicDressDatas.Add("bride_dress_002_01");
            girlDb.CharacterHairDatas.Add("bride_hair_001_001");
            mission.CustomersRoleData = new List<GameRoleDB> { girlDb, GameRoleDB.CreateRoleDB(GameRoleID.Boy) };
            GameCoupleControl couple = GameHost.Get<GameCoupleControl>();

            // With true, the bride wears the basic dress list ("bride_dress_002_01") along with
            // her hair, and her bind info holds the same role data object.
            List<CocoRoleEntity> roles = couple.GetOrCreateCouple(mission, true);
            Assert.Equal(2, roles.Count);
            CharacterBindInfo bind = roles[0].GetComponent<CharacterBindInfo>();
            Assert.Same(girlDb, bind.GameRoleDB);
            Assert.Same(roles[0], couple.Girl);
            Assert.True(roles[0].Dress.ItemIsDressed("bride_dress_002_01"));
            Assert.True(roles[0].Dress.ItemIsDressed("bride_hair_001_001"));

            // A second call with false returns the same list, so the couple is cached. It switches
            // the bride to her main dress list: 001 is worn and 002 is taken off.
            Assert.Same(roles, couple.GetOrCreateCouple(mission, false));
            Assert.False(bind.UseBasicDress);
            Assert.True(roles[0].Dress.ItemIsDressed("bride_dress_001_01"));
            Assert.False(roles[0].Dress.ItemIsDressed("bride_dress_002_01"));
        }
    }
}
