/*
 * These tests check area planning: the cake designer and the venue, DJ and card pickers. Each test
 * first builds a picker's prefab objects in code with the SceneHost helpers (Prefab, Node, Set,
 * Tip), then calls the view's Create on a screen node under the UI canvas. They click items and
 * OK, run the engine loop, and assert on the mission's wedding data, on task target ticks, and on
 * which task the manager routes to next. The last three tests check pure config rules: the cake id
 * format, shop categories, and that each target builder's id matches the picker's own id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Cake;
using Game.Task;
using Game.Wedding;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;
using static Game.Tests.SceneHost;

namespace Game.Tests
{
    /// <summary>Area planning: the cake designer and the venue, DJ and card pickers on the map (J32-J33).</summary>
    public class PlanningTests
    {
        /// <summary>The parts every picker prefab holds: slide root, task tip, OK (Wedding_Popup_OK), select mark, item root.</summary>
        private static T Picker<T>(string path, GameObject root, out Transform items) where T : Component
        {
            // Adds the view to the root and wires its serialized fields by the names given to Set,
            // so each name must match a field on the view or the popup runs without that part.
            T view = root.AddComponent<T>();
            Set(view, "m_ScaleRoot", Node("scale", root.transform));
            Set(view, "m_TaskTip", Tip(root.transform));
            // The OK button carries the Wedding_Popup_OK id, and it is named "ok" so that Ok() can
            // find it later.
            GameUIScaleButton ok = Node<GameUIScaleButton>("ok", root.transform);
            Set(ok, "m_ButtonID", CocoUIButtonID.Wedding_Popup_OK);
            Set(view, "m_ButtonOK", ok);
            // The item root goes back to the caller through the out parameter, so the caller can
            // add its own item buttons (ItemButtons, or card items) under it.
            items = Node("items", root.transform).transform;
            // The view was added just above, so this check is true only when T is
            // WeddingSelectCardView; the card picker gets m_ItemRoot and m_LevelPos in the J33
            // test instead.
            if (root.GetComponent<WeddingSelectCardView>() == null)
            {
                Set(view, "m_SelectObj", Node("selected", root.transform));
                Set(view, "m_ItemRoot", items.gameObject);
            }
            return view;
        }

        private static void ItemButtons(Transform items, int count)
        {
            // Tags run from 1 to count, so a test that clicks "index == 2" hits the second button,
            // item2.
            for (int i = 1; i <= count; i++)
                Set(Node<WeddingSelectItemButton>("item" + i, items), "m_Tag", new GameItemTag { index = i });
        }

        private static CocoUINormalButton Ok(Component view)
        {
            // Passing true also searches inactive children; First throws if the view has no child
            // named "ok".
            return view.GetComponentsInChildren<GameUIScaleButton>(true).First(b => b.name == "ok");
        }

        /// <summary>The shop's cake designer prefab, the 3D preview prefab and the style picker prefab.</summary>
        private static void CakePrefabs(int shop)
        {
            Transform items;
            // Builds three prefabs: the style picker with three styles, the designer for the given
            // shop, and the 3D preview.
            Picker<WeddingSelectCakeView>("wedding_popup_selectcake", Prefab("wedding_popup_selectcake"), out items);
            ItemButtons(items, 3);

            // The D2 format pads the shop to two digits, so shop 2 gives "wedding_popup_cake_02".
            GameObject root = Prefab(string.Format("wedding_popup_cake_{0:D2}", shop));
            WeddingCakePopup popup = root.AddComponent<WeddingCakePopup>();
            Set(popup, "m_ScaleRoot", Node("scale", root.transform));
            Transform categories = Node("categories", root.transform).transform;
            // One category button for each category the config lists for this shop, named after
            // the enum value and tagged with it.
            foreach (CakeCategory category in new CakeConfigData().GetCategoryList(shop))
                Set(Node<CakeCategoryButton>(category.ToString(), categories), "m_Category", category);
            Set(popup, "m_CategoryRoot", categories.gameObject);
            Transform cakeItems = Node("items", root.transform).transform;
            // Eight item buttons, item0 to item7, each with an icon Image made without a parent.
            for (int i = 0; i < 8; i++)
                Set(Node<CakeItemButton>("item" + i, cakeItems), "m_Icon", Node<Image>("icon", null));
            Set(popup, "m_ItemRoot", cakeItems.gameObject);
            Set(popup, "m_SelectSign", Node("sign", root.transform));
            GameUIScaleButton ok = Node<GameUIScaleButton>("ok", root.transform);
            Set(popup, "m_ButtonOK", ok);
            Set(popup, "m_ButtonClose", Node<CocoUINormalButton>("close", root.transform));
            Set(popup, "m_ButtonBack", Node<CocoUINormalButton>("back", root.transform));
            Set(popup, "m_RawImageCake", Node<RawImage>("cake", root.transform));
            BoxCollider collider = Node<BoxCollider>("rotateArea", root.transform);
            // The area is 100 by 100, so the J32 drag, which puts the collider in front of the UI
            // camera and the mouse at the screen centre, lands on it.
            collider.size = new Vector3(100, 100, 1);
            Set(popup, "m_RotateCollider", collider);
            CakeRotateButton rotate = Node<CakeRotateButton>("rotate", root.transform);
            Set(rotate, "m_Icon", rotate.GetComponent<Image>());
            Set(popup, "m_RotateButton", rotate);
            Set(popup, "m_TaskTip", Tip(root.transform));

            GameObject view3D = Prefab("cakemake_3D");
            WeddingCakeView cakeView = view3D.AddComponent<WeddingCakeView>();
            Set(cakeView, "m_Camera", Node<Camera>("camera", view3D.transform));
            CakeRotateControl rotateControl = Node<CakeRotateControl>("rotateControl", view3D.transform);
            // The hierarchy is rotateControl, then rotateRoot (the CCRotate), then stage; J32
            // finds this CCRotate as the one under a WeddingCakeView.
            CCRotate target = Node<CCRotate>("rotateRoot", rotateControl.transform);
            Set(rotateControl, "m_RotateTarget", target);
            CakeStageControl stage = Node<CakeStageControl>("stage", target.transform);
            MeshRenderer stageRender = stage.gameObject.AddComponent<MeshRenderer>();
            // The stage renderer gets a Standard-shader material and four small textures for
            // m_TextureArray.
            stageRender.material = new Material(Shader.Find("Standard"));
            Set(stage, "m_Render", stageRender);
            Set(stage, "m_TextureArray", new[] { new Texture2D(2, 2), new Texture2D(2, 2), new Texture2D(2, 2), new Texture2D(2, 2) });
            Set(cakeView, "m_RotateControl", rotateControl);
        }

        // J32: the Cake task opens the style picker (with the Cake pack lock, unpaid), a style opens that shop's designer;
        // an item meeting the target ticks it, taking it off un-ticks it, a drag turns the preview, OK saves the cake and completes the task.
        [Fact]
        public void J32_CakeDesigner_TicksTarget_TurnsPreview_SavesCakeOnOk()
        {
            // The target is item 3 of the Ribbon category in shop 2; by the format
            // CakeIds_AndShopCategories checks, that is "shop_002|cakedesign_ribbon_003".
            string targetId = WeddingTaskConfigData.GetTaskCakeID(2, CakeCategory.Ribbon, 3);
            TaskItem cake = TaskWithTarget(TaskType.Cake, targetId);
            TaskSystem mission = BootWithMission(cake);
            CakePrefabs(2);
            Transform screen = Node("screenPopups", CocoMainController.Canvas_UI.transform).transform;
            // This stays null until OnCloseAction fires, so the final Assert.True(closedOk) also
            // proves the close callback ran, and ran with true.
            bool? closedOk = null;

            WeddingSelectCakeView picker = WeddingSelectCakeView.Create(screen);
            picker.OnCloseAction += ok => closedOk = ok;
            // Lets the picker finish opening; it must then show a PopupLockControl for the Cake
            // store.
            EngineLoop.RunSeconds(0.5f);
            PopupLockControl cakeLock = UnityEngine.Object.FindObjectOfType<PopupLockControl>();
            Assert.NotNull(cakeLock);
            Assert.Equal(CocoStoreID.Cake, cakeLock.OpenMiniStoreID);

            // Picking style 2 opens the shop 2 designer and sets cakeData.type to 2, the same shop
            // as the target, so the target can be met.
            Click(picker.GetComponentsInChildren<WeddingSelectItemButton>().First(b => b.ItemTag.index == 2));
            EngineLoop.RunSeconds(1f);
            WeddingCakePopup designer = UnityEngine.Object.FindObjectOfType<WeddingCakePopup>();
            Assert.NotNull(designer);
            Assert.Equal(2, mission.WeddingData.cakeData.type);

            Click(designer.GetComponentsInChildren<CakeCategoryButton>().First(b => b.Category == CakeCategory.Ribbon));
            CakeItemButton three = designer.GetComponentsInChildren<CakeItemButton>().First(b => b.Index == 3);
            // The first click selects Ribbon item 3 and ticks the target. The second click on the
            // same item takes it off, so the Ribbon index goes back to 0 and the tick is cleared.
            // The third click puts it back on.
            Click(three);
            Assert.True(cake.TaskTargetItems[0].Complete);
            Click(three);
            Assert.Equal(0, mission.WeddingData.cakeData.GetIndex(CakeCategory.Ribbon));
            Assert.False(cake.TaskTargetItems[0].Complete);
            Click(three);
            Assert.True(cake.TaskTargetItems[0].Complete);

            // The pause button stops the preview's spin and starts it again.
            CCRotate turn = UnityEngine.Object.FindObjectsOfType<CCRotate>().First(r => r.GetComponentInParent<WeddingCakeView>() != null);
            CakeRotateButton pause = designer.GetComponentInChildren<CakeRotateButton>();
            // Each click on the pause button flips the CCRotate's enabled flag, first off, then
            // on.
            Click(pause);
            Assert.False(turn.enabled);
            Click(pause);
            Assert.True(turn.enabled);

            // A drag that starts on the preview's area turns the cake; on release it spins on the drag's way.
            Camera uiCamera = CocoMainController.UICamera;
            Collider area = designer.GetComponentsInChildren<BoxCollider>().First();
            // Places the area 10 units in front of the UI camera and the mouse at the pixel
            // centre, so a ray from the mouse position hits the collider.
            area.transform.position = uiCamera.transform.position + uiCamera.transform.forward * 10f;
            Input.mousePosition = new Vector3(uiCamera.pixelWidth / 2f, uiCamera.pixelHeight / 2f, 0);
            DragGestureSignal drag = GameHost.Get<DragGestureSignal>();
            // A started drag of 100 pixels to the right stops the spin and turns the preview about
            // y.
            drag.Dispatch(new DragGesture { Phase = ContinuousGesturePhase.Started, DeltaMove = new Vector2(100, 0) });
            Assert.False(turn.enabled);
            Assert.NotEqual(0f, turn.transform.localEulerAngles.y);
            drag.Dispatch(new DragGesture { Phase = ContinuousGesturePhase.Ended });
            Assert.True(turn.enabled);
            // On release the spin starts again with speed -12 for this rightward drag.
            Assert.Equal(-12f, turn.speed);

            // OK completes the task and closes the popups with true. It stores Ribbon index 3 both
            // in the mission's data and in the current task held by TaskRecordModel.
            Click(Ok(designer));
            EngineLoop.RunSeconds(0.5f);
            Assert.True(cake.TaskCompleteState);
            Assert.True(closedOk);
            Assert.Equal(3, mission.WeddingData.cakeData.GetIndex(CakeCategory.Ribbon));
            Assert.Equal(3, GameHost.Get<TaskRecordModel>().CurSelectTask.WeddingData.cakeData.GetIndex(CakeCategory.Ribbon));
        }

        // J33: each picker stores its choice in the mission's wedding data; OK completes the task and the next task is routed.
        [Fact]
        public void J33_VenueDjCardPickers_StoreChoice_OkCompletesAndGoesOn()
        {
            TaskItem dj = TaskWithTarget(TaskType.DJs, WeddingTaskConfigData.CreateDJItem(2));
            TaskItem venue = TaskWithTarget(TaskType.Venue, WeddingTaskConfigData.CreateVenueItem(3));
            TaskItem card = new TaskItem(TaskType.ThanksCard);
            TaskSystem mission = BootWithMission(dj, venue, card);
            GameTaskManager manager = GameHost.Get<GameTaskManager>();
            Transform screen = Node("screenPopups", CocoMainController.Canvas_UI.transform).transform;
            // Stands in for routing: when a picker closes with OK it asks the manager for the next
            // task, and AutoOpenTaskType then shows the order DJ, Venue, ThanksCard.
            Action<bool> goOn = ok => { if (ok) manager.DoNextTaskLogic(); };

            Transform items;
            // The DJ prefab has to exist before Create is called, so it is built here first.
            Picker<WeddingSelectDJView>("wedding_popup_selectdj", Prefab("wedding_popup_selectdj"), out items);
            ItemButtons(items, 3);
            WeddingSelectDJView djView = WeddingSelectDJView.Create(screen);
            djView.OnCloseAction += goOn;
            EngineLoop.RunSeconds(0.5f);
            Click(djView.GetComponentsInChildren<WeddingSelectItemButton>().First(b => b.ItemTag.index == 2));
            Assert.Equal(2, mission.WeddingData.index_DJ);
            Assert.True(dj.TaskTargetItems[0].Complete);
            Click(Ok(djView));
            EngineLoop.RunSeconds(0.5f);
            Assert.True(dj.TaskCompleteState);
            Assert.Equal(TaskType.Venue, manager.AutoOpenTaskType);

            Picker<WeddingSelectVenueView>("wedding_popup_selectvenue", Prefab("wedding_popup_selectvenue"), out items);
            ItemButtons(items, 3);
            WeddingSelectVenueView venueView = WeddingSelectVenueView.Create(screen);
            venueView.OnCloseAction += goOn;
            EngineLoop.RunSeconds(0.5f);
            // Venue 3 meets the CreateVenueItem(3) target set up above.
            Click(venueView.GetComponentsInChildren<WeddingSelectItemButton>().First(b => b.ItemTag.index == 3));
            Assert.Equal(3, mission.WeddingData.index_Venue);
            Assert.True(venue.TaskTargetItems[0].Complete);
            // Another venue: the target is no longer met; back to it: met again.
            Click(venueView.GetComponentsInChildren<WeddingSelectItemButton>().First(b => b.ItemTag.index == 1));
            Assert.False(venue.TaskTargetItems[0].Complete);
            Click(venueView.GetComponentsInChildren<WeddingSelectItemButton>().First(b => b.ItemTag.index == 3));
            Assert.True(venue.TaskTargetItems[0].Complete);
            Click(Ok(venueView));
            EngineLoop.RunSeconds(0.5f);
            Assert.True(venue.TaskCompleteState);
            Assert.Equal(TaskType.ThanksCard, manager.AutoOpenTaskType);

            GameObject cardRoot = Prefab("wedding_popup_selectcard");
            // The card picker uses WeddingCardItem objects instead of item buttons, and Picker
            // skipped its item root, so the root is wired here along with m_LevelPos.
            WeddingSelectCardView cardPicker = Picker<WeddingSelectCardView>("wedding_popup_selectcard", cardRoot, out items);
            Set(cardPicker, "m_ItemRoot", items.gameObject);
            Set(cardPicker, "m_LevelPos", Node("levelPos", cardRoot.transform));
            for (int i = 1; i <= 2; i++)
            {
                WeddingCardItem item = Node<WeddingCardItem>("card" + i, items);
                // ButtonData 1 and 2 are the card numbers the test clicks and the values stored in
                // index_Card.
                item.ButtonData = i;
                Set(item, "m_Selected", Node("selected", item.transform));
                Set(item, "m_ButtonState", ButtonState(item.transform));
            }
            // Cards open by day: card 1 from day 2.
            GameHost.Get<Game.SaveModule.GameSaveModule>().ScheduleData.CurDayNum = 2;
            // The day is set before Create, so the picker opens with card 1 already available.
            WeddingSelectCardView cardView = WeddingSelectCardView.Create(screen);
            cardView.OnCloseAction += goOn;
            EngineLoop.RunSeconds(0.5f);
            Click(cardView.GetComponentsInChildren<WeddingCardItem>().First(b => b.ButtonData == 1));
            Assert.Equal(1, mission.WeddingData.index_Card);
            Click(Ok(cardView));
            EngineLoop.RunSeconds(0.5f);
            Assert.True(card.TaskCompleteState);
        }

        // Cake ids: shop, category and index make the target id; the shop index reads back; each shop offers its own categories.
        [Fact]
        public void CakeIds_AndShopCategories()
        {
            // The id is built as shop number in three digits, a bar, then the category in lower
            // case and the item index in three digits; shop 2, Ribbon, 5 gives the string shown.
            Assert.Equal("shop_002|cakedesign_ribbon_005", WeddingTaskConfigData.GetTaskCakeID(2, CakeCategory.Ribbon, 5));
            Assert.Equal(3, WeddingTaskConfigData.GetShopIndex("shop_003|cakedesign_topper_001"));
            CakeConfigData config = new CakeConfigData();
            Assert.Contains(CakeCategory.Shape, config.GetCategoryList(1));
            Assert.Contains(CakeCategory.Ribbon, config.GetCategoryList(2));
            Assert.Contains(CakeCategory.Decoration_3D, config.GetCategoryList(3));
            // Shop 1 offers only item 0 for Ribbon, and shop 3 offers only item 2 for Shape.
            Assert.Equal(new List<int> { 0 }, config.GetItemList(1, CakeCategory.Ribbon));
            Assert.Equal(new List<int> { 2 }, config.GetItemList(3, CakeCategory.Shape));
            // Thirty random cake targets, each checked against the categories that its own shop
            // offers.
            for (int i = 0; i < 30; i++)
            {
                TaskTargetItem target = WeddingTaskConfigData.CreateCakeItem();
                int shop = WeddingTaskConfigData.GetShopIndex(target.TargetItem);
                // Drops the shop part up to and including the bar, leaving the category item id.
                string id = target.TargetItem.Substring(target.TargetItem.IndexOf('|') + 1);
                // The id must match item 0 to 8 of one of that shop's categories.
                Assert.Contains(config.GetCategoryList(shop), c => Enumerable.Range(0, 9).Any(i => CakeCategoryExtensions.GetItemID(c, i) == id));
            }

            // ContainItem compares the shop prefix with type, so the same Ribbon item counts for
            // shop 2 but not for shop 1.
            CakeData cake = CakeData.GetDefaultData();
            cake.type = 2;
            cake.SetIndex(CakeCategory.Ribbon, 5);
            Assert.True(cake.ContainItem("shop_002|cakedesign_ribbon_005"));
            Assert.False(cake.ContainItem("shop_001|cakedesign_ribbon_005"));
        }

        // Missions are made with a target on each planning task, and the cake target is one its shop offers.
        [Fact]
        public void PlanningTasks_AreMadeWithTargets()
        {
            BootWithMission();
            GameDataFactory factory = GameDataFactory.GetInstance();
            foreach (TaskType type in new[] { TaskType.Cake, TaskType.DJs, TaskType.Venue, TaskType.ThanksCard })
                Assert.Single(factory.CreateTaskItem(type).TaskTargetItems);
            TaskTargetItem cake = factory.CreateTaskItem(TaskType.Cake).TaskTargetItems[0];
            // The cake target id starts with the shop prefix that GetShopIndex reads back.
            Assert.StartsWith("shop_00", cake.TargetItem);
        }

        // What each picker stores is the id its target holds.
        [Fact]
        public void PickerIds_MatchTargetBuilders()
        {
            // For each picker, the id its target builder makes must equal GetTaskID for the same
            // choice, or a choice could never tick its target.
            Assert.Equal(WeddingTaskConfigData.CreateDJItem(2).TargetItem, WeddingTaskConfigData.GetTaskID(TaskType.DJs, 2));
            Assert.Equal(WeddingTaskConfigData.CreateVenueItem(1).TargetItem, WeddingTaskConfigData.GetTaskID(TaskType.Venue, 1));
            Assert.Equal(WeddingTaskConfigData.CreateCardItem(new[] { 4 }).TargetItem, WeddingTaskConfigData.GetTaskID(TaskType.ThanksCard, 4));
        }
    }
}
