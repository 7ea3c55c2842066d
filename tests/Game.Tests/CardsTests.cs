using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Game.SaveModule;
using Game.Task;
using Game.Wedding;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class CardsTests
    {
        // ---- the host's part: the objects the dance scene, the card prefabs and the album popup hold ----

        static GameObject UI(string name, Transform parent = null, float w = 100, float h = 100)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
            return go;
        }

        static T Add<T>(string name, Transform parent = null, float w = 100, float h = 100) where T : Component
        {
            return UI(name, parent, w, h).AddComponent<T>();
        }

        static void Set(object o, string field, object value)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(o, value); return; }
            }
            throw new MissingFieldException(o.GetType().Name, field);
        }

        static T Get<T>(object o, string field)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, field);
        }

        static PointerEventData Pointer(Vector2 pos)
        {
            return new PointerEventData(EventSystem.current) { position = pos };
        }

        static void Click(CocoUINormalButton button)
        {
            button.OnPointerClick(Pointer(Vector2.zero));
        }

        /// <summary>Boots with a wedding mission on card 1 and gives the prefabs "card/cardmaker_001" (three
        /// 200x150 photo slots side by side) and "cardedit_item" (a photo button).</summary>
        static TaskSystem BootWedding()
        {
            PSDKMgr.Reset();
            GameHost.Boot();
            var mission = new TaskSystem { CustomerKey = "Anna-Ben", TaskItemsList = new List<TaskItem> { new TaskItem(TaskType.ThanksCard) } };
            mission.WeddingData = new WeddingSaveData { index_Card = 1 };
            GameHost.Get<TaskRecordModel>().CurSelectTask = mission;

            CardMakerItem card = Add<CardMakerItem>("cardmaker_001", null, 1000, 600);
            var slots = new RawImage[3];
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = Add<RawImage>("photo" + i, card.transform, 200, 150);
                slots[i].transform.localPosition = new Vector3(-300 + 300 * i, 0, 0);
            }
            card.m_RawImageArray = slots;
            Set(card, "m_SignatureList", new List<Text> { Add<Text>("signature", card.transform) });
            Set(card, "m_MaskRoot", UI("masks", card.transform).transform);
            Resources.AddPrefab("card/cardmaker_001", card.gameObject);

            CardEditDragButton button = Add<CardEditDragButton>("cardedit_item", null, 160, 160);
            GameObject mask = UI("mask", button.transform, 140, 140);
            Set(button, "m_MaskTrans", mask.transform);
            Set(button, "m_RawIamge", Add<RawImage>("raw", mask.transform));
            Set(button, "m_EmptyBG", UI("empty", button.transform));
            Set(button, "m_GreyIcon", UI("grey", button.transform));
            Set(button, "m_DragTrans", mask.transform);
            Resources.AddPrefab("cardedit_item", button.gameObject);
            return mission;
        }

        static Camera UICamera()
        {
            Camera cam = new GameObject("UICamera").AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = Screen.height / 2f;
            cam.transform.position = new Vector3(0, 0, -10);
            return cam;
        }

        /// <summary>The dance scene's card editor, as the scene holds it; LoadRightCard as the scene's start does.</summary>
        static CardEditManager Editor(Camera cam)
        {
            GameObject root = UI("CardEditManager");
            CardEditManager manager = root.AddComponent<CardEditManager>();
            CardEditMaskItem maskItem = Add<CardEditMaskItem>("mask_item", root.transform);
            Set(maskItem, "m_RectTrans", maskItem.transform);
            Set(maskItem, "m_RawIamge", Add<RawImage>("raw", maskItem.transform));
            GameObject drag = UI("drag", maskItem.transform);
            Set(maskItem, "m_DragTrans", drag.transform);
            Set(maskItem, "m_DragRawImage", drag.AddComponent<RawImage>());
            Set(maskItem, "m_DragParent", root.transform);
            CardEditCardItem editCard = Add<CardEditCardItem>("edit_card", root.transform);
            Set(editCard, "m_MakeItemPrefabs", maskItem);

            manager.SetUICamera(cam);
            Set(manager, "m_EditCardItem", editCard);
            Set(manager, "m_ButtonRandom", Add<CocoUINormalButton>("random", root.transform));
            Set(manager, "m_ButtonOk", Add<GameUIScaleButton>("ok", root.transform));
            foreach (string name in new[] { "m_CardRoot", "m_DragRoot", "m_ShowRoot", "m_ButtonRoot" })
                Set(manager, name, UI(name, root.transform).transform);
            Set(manager, "m_Anchor_Left", UI("left", root.transform).transform);
            Set(manager, "m_Anchor_Right", UI("right", root.transform).transform);
            Get<Transform>(manager, "m_Anchor_Left").position = new Vector3(-400, -300, 0);
            Get<Transform>(manager, "m_Anchor_Right").position = new Vector3(400, 300, 0);
            Set(manager, "m_Loading", UI("loading", root.transform));
            Set(manager, "m_BG", UI("bg", root.transform));
            Set(manager, "m_ButtonDisable", UI("ok_disable", root.transform));
            GridLayoutGroup grid = Add<GridLayoutGroup>("grid", root.transform);
            Set(manager, "m_DanceGrid", grid);
            Set(manager, "m_PhotoGrid", grid);
            Set(manager, "m_GameGrid", grid);
            DragGuideControl guide = Add<DragGuideControl>("guide", root.transform);
            Set(guide, "_spriteAnimation", Add<SpriteAnimation>("hand", guide.transform));
            Set(manager, "m_GuideControl", guide);

            manager.LoadRightCard("Anna-Ben");
            manager.gameObject.SetActive(false);
            return manager;
        }

        static List<CardEditDragButton> Buttons(CardEditManager manager)
        {
            return Get<List<CardEditDragButton>>(manager, "m_DragButtonList");
        }

        static Vector2 ScreenOf(Camera cam, Component target)
        {
            return RectTransformUtility.WorldToScreenPoint(cam, target.transform.position);
        }

        static void DragButtonTo(CardEditDragButton button, Vector2 screen)
        {
            button.OnBeginDrag(Pointer(screen));
            button.OnEndDrag(Pointer(screen));
        }

        static Texture2D Photo(int w, int h, Color32 c)
        {
            var tex = new Texture2D(w, h, TextureFormat.RGBA32, false);
            var px = new Color32[w * h];
            for (int i = 0; i < px.Length; i++) px[i] = c;
            tex.SetPixels32(px);
            tex.Apply();
            return tex;
        }

        static bool IsPng(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            return b.Length > 8 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G';
        }

        /// <summary>The dance editor opened on three photos, as LoadPhotoEdit opens it.</summary>
        static CardEditManager OpenEditor(Camera cam, List<Texture> photos)
        {
            CardEditManager manager = Editor(cam);
            manager.gameObject.SetActive(true);
            manager.SetDanceState();
            manager.PlayList(photos);
            manager.PlayDanceGuide();
            return manager;
        }

        // J39: three photos taken during the dance are kept in the scene data; in the editor one is dragged into a
        // slot, Random fills the rest, OK completes the step; the card is written as PNG/JPG image files under
        // persistentDataPath and its photos are recorded in the card save data.
        [Fact]
        public void J39_DancePhotos_CardEditor_SavesImageFiles()
        {
            BootWedding();
            new GameObject("WeddingDanceModule").AddComponent<WeddingDanceModule>().StartModule();
            WeddingSceneData sceneData = GameHost.Get<WeddingSceneData>();
            Camera cam = UICamera();

            CardEditShootControl shoot = Add<CardEditShootControl>("shoot");
            shoot.SetShootCamera(cam);
            Set(shoot, "m_MaskImage", Add<Image>("flash", shoot.transform));
            Set(shoot, "m_ShowImagePrefabs", Add<CardEditShootShow>("show", shoot.transform));
            shoot.Init();
            int shots = 0;
            for (int i = 0; i < 3; i++)
            {
                shoot.StartCoroutine(shoot.Play(() => shots++));
                EngineLoop.RunSeconds(0.4f);
            }
            Assert.Equal(3, shots);
            Assert.Equal(3, sceneData.textureList.Count);
            Assert.All(sceneData.textureList, t => Assert.True(t.width > 0 && t.height > 0));

            CardEditManager manager = OpenEditor(cam, sceneData.textureList);
            CardMakerItem card = manager.CardItem;
            GameObject ok = Get<GameUIScaleButton>(manager, "m_ButtonOk").gameObject;
            Assert.Equal(3, Buttons(manager).Count);

            DragButtonTo(Buttons(manager)[0], ScreenOf(cam, card.m_RawImageArray[1]));
            Assert.True(card.GetTextureEnable(1));
            Assert.Same(sceneData.textureList[0], card.GetImage(1).texture);
            Assert.True(Buttons(manager)[0].IsUsed); // "used" means emptied
            Assert.False(ok.activeSelf);

            Click(Get<CocoUINormalButton>(manager, "m_ButtonRandom"));
            Assert.True(card.IsFinished);
            Assert.True(ok.activeSelf);

            var steps = new List<WeddingSceneStep>();
            Action<WeddingSceneStep> listener = s => steps.Add(s);
            WeddingSignals.StepCompleteSingal.AddListener(listener);
            try { Click(ok.GetComponent<GameUIScaleButton>()); }
            finally { WeddingSignals.StepCompleteSingal.RemoveListener(listener); }
            Assert.Equal(new[] { WeddingSceneStep.EditPhoto_Dance }, steps);

            // The dance scene's save (PlayGame "Skip", then SaveCardTexture).
            card.SaveTexture();
            TabTale.Pair<string, string> names = manager.SaveTexture();
            string cardDir = Path.Combine(Application.persistentDataPath, "wedding_card");
            Assert.True(IsPng(Path.Combine(cardDir, names.First)));
            Assert.True(IsPng(Path.Combine(cardDir, names.Second)));
            var big = new Texture2D(2, 2);
            big.LoadImage(File.ReadAllBytes(Path.Combine(cardDir, names.Second)));
            Assert.Equal(new Vector2(800, 600), new Vector2(big.width, big.height));

            Assert.Equal(1, card.m_SaveData.cardIndex);
            Assert.Equal(3, card.m_SaveData.list.Count);
            foreach (CardTextureItemData item in card.m_SaveData.list)
                Assert.True(IsPng(Path.Combine(Application.persistentDataPath, "wedding", item.path)));
            Assert.Equal(3, new HashSet<string>(card.m_SaveData.list.ConvertAll(x => x.path)).Count);
            Assert.Empty(EngineLoop.Exceptions);
        }

        /// <summary>The finished card of a wedding as J39 leaves it: the two card PNGs and the result data.</summary>
        static WeddingResultData FinishedCard(TaskSystem mission, int width = 64, int height = 48)
        {
            string dir = Path.Combine(Application.persistentDataPath, "wedding_card");
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "1_small.png"), Photo(width / 2, height / 2, new Color32(200, 10, 10, 255)).EncodeToPNG());
            File.WriteAllBytes(Path.Combine(dir, "1_card.png"), Photo(width, height, new Color32(200, 10, 10, 255)).EncodeToPNG());
            var cardData = new CardTextureSaveData();
            cardData.Init();
            return new WeddingResultData
            {
                cardSmallPath = "1_small.png",
                cardBigPath = "1_card.png",
                taskData = mission,
                bgData = new WeddingShootSaveData(),
                cardData = cardData,
            };
        }

        static AlbumPopupControl OpenAlbum()
        {
            AlbumItem item = Add<AlbumItem>("Albumitem", null, 300, 200);
            Set(item, "_mainImage", Add<RawImage>("image", item.transform, 300, 200));
            Set(item, "_evaluateTip", Add<Image>("tip", item.transform));
            Set(item, "_cardButton", Add<CocoUINormalButton>("button", item.transform));
            Set(item, "_itemIndex", Add<Text>("index", item.transform));
            Set(item, "m_ResultText", Add<Text>("result", item.transform));
            Resources.AddPrefab("Albumitem", item.gameObject);

            AlbumPopupControl popup = Add<AlbumPopupControl>("AlbumPopup");
            GridLayoutGroup grid = Add<GridLayoutGroup>("grid", popup.transform);
            grid.cellSize = new Vector2(300, 200);
            grid.spacing = new Vector2(20, 20);
            Set(popup, "_itemRoot", grid);
            CardImageControl image = Add<CardImageControl>("card_image", popup.transform);
            Set(image, "_closeButton", Add<CocoUINormalButton>("close", image.transform));
            Set(image, "_closebg", Add<CocoUINormalButton>("close_bg", image.transform));
            Set(image, "_mask", UI("mask", image.transform));
            GameObject panel = UI("panel", image.transform);
            Set(image, "_manPanel", panel);
            Set(image, "_mainImage", Add<RawImage>("image", panel.transform, 600, 400));
            Set(popup, "_cardImageControl", image);
            EngineLoop.RunFrames(3);
            return popup;
        }

        static List<AlbumItem> AlbumItems(AlbumPopupControl popup)
        {
            return new List<AlbumItem>(Get<GridLayoutGroup>(popup, "_itemRoot").GetComponentsInChildren<AlbumItem>());
        }

        // J40: the card reveal loads the finished card image and adds the card to the album save data (written to
        // the save file at once); the album popup lists the saved card with its image and shows it large on a tap.
        [Fact]
        public void J40_CardReveal_Album_ListsAndShowsCard()
        {
            TaskSystem mission = BootWedding();
            GameSaveModule save = GameHost.Get<GameSaveModule>();
            save.WeddingResultData = FinishedCard(mission);

            CardMakerShowControl show = Add<CardMakerShowControl>("wedding_card_show");
            Set(show, "m_TapButton", Add<CocoUINormalButton>("tap", show.transform));
            RawImage rawCard = Add<RawImage>("card", show.transform);
            Set(show, "m_RawCard", rawCard);
            show.SetResultData(save.WeddingResultData);
            show.StartCoroutine(show.LoadCard());
            EngineLoop.RunFrames(10);
            Assert.Equal(64, rawCard.texture.width);
            Assert.Single(save.CardData.cardDataList);
            Assert.Equal("1_small.png", save.CardData.cardDataList[0].path);

            // Saved at once: the album record read back from the save file.
            LitJson.JsonData saved = LitJson.JsonMapper.ToObject(File.ReadAllText(TabTale.StateModel<GameSaveData>.StatePath("GameSaveData")));
            CardSaveData kept = LitJson.JsonMapper.ToObject<CardSaveData>(saved["cardSaveData"].ToJson());
            Assert.Single(kept.cardDataList);
            Assert.Equal("1_card.png", kept.cardDataList[0].cardPath);

            AlbumPopupControl popup = OpenAlbum();
            List<AlbumItem> items = AlbumItems(popup);
            Assert.Single(items);
            Assert.Equal(32, Get<RawImage>(items[0], "_mainImage").texture.width);
            Assert.Equal("1", Get<Text>(items[0], "_itemIndex").text);

            Click(Get<CocoUINormalButton>(items[0], "_cardButton"));
            EngineLoop.RunSeconds(1f);
            CardImageControl image = Get<CardImageControl>(popup, "_cardImageControl");
            Assert.True(image.ShowCard);
            Assert.Equal(64, Get<RawImage>(image, "_mainImage").texture.width);
            Assert.True(popup.HandleBackButtonPress());
            Assert.False(image.ShowCard);
            Assert.Empty(EngineLoop.Exceptions);
        }

        // Slots: a photo dropped on a filled slot swaps with it (count kept); a slot photo dragged back onto an
        // empty button leaves the slot and hides OK again; a drop outside every slot changes nothing.
        [Fact]
        public void Slots_SwapKeepsCount_DragBackLowersIt()
        {
            BootWedding();
            Camera cam = UICamera();
            var photos = new List<Texture> { Photo(40, 30, Color.red), Photo(40, 30, Color.green), Photo(40, 30, Color.blue), Photo(40, 30, Color.white) };
            CardEditManager manager = OpenEditor(cam, photos);
            CardMakerItem card = manager.CardItem;
            List<CardEditDragButton> buttons = Buttons(manager);
            for (int i = 0; i < buttons.Count; i++) buttons[i].transform.localPosition = new Vector3(0, 600 + 180 * i, 0); // the grid's layout
            GameObject ok = Get<GameUIScaleButton>(manager, "m_ButtonOk").gameObject;

            DragButtonTo(buttons[0], new Vector2(5, 5));
            Assert.False(buttons[0].IsUsed);
            for (int i = 0; i < 3; i++) DragButtonTo(buttons[i], ScreenOf(cam, card.m_RawImageArray[i]));
            Assert.True(ok.activeSelf);

            DragButtonTo(buttons[3], ScreenOf(cam, card.m_RawImageArray[0]));
            Assert.Same(photos[3], card.GetImage(0).texture);
            Assert.Same(photos[0], buttons[3].EditTexture);
            Assert.True(ok.activeSelf);

            CardEditMaskItem slot1 = card.MaskShowRoot.GetComponentsInChildren<CardEditMaskItem>()[1];
            slot1.OnBeginDrag(Pointer(Vector2.zero));
            slot1.OnEndDrag(Pointer(ScreenOf(cam, buttons[1].TouchRectTransform)));
            Assert.Same(photos[1], buttons[1].EditTexture);
            Assert.False(card.GetTextureEnable(1));
            Assert.False(ok.activeSelf);
        }

        // Random fill in a mini-game (game state): whatever the shuffle gives, OK shows exactly when every slot holds
        // a photo, and no photo sits in two places.
        [Fact]
        public void RandomFill_GameState_UpdatesFilledCount()
        {
            BootWedding();
            Camera cam = UICamera();
            var photos = new List<Texture> { Photo(40, 30, Color.red), Photo(40, 30, Color.green), Photo(40, 30, Color.blue) };
            CardEditManager manager = Editor(cam);
            manager.gameObject.SetActive(true);
            manager.SetGameState();
            manager.PlayList(photos);
            GameObject ok = Get<GameUIScaleButton>(manager, "m_ButtonOk").gameObject;
            CardMakerItem card = manager.CardItem;
            for (int round = 0; round < 6; round++)
            {
                Click(Get<CocoUINormalButton>(manager, "m_ButtonRandom"));
                Assert.Equal(card.IsFinished, ok.activeSelf);
                var placed = new List<Texture>();
                for (int i = 0; i < 3; i++) if (card.GetTextureEnable(i)) placed.Add(card.GetImage(i).texture);
                foreach (CardEditDragButton b in Buttons(manager)) if (b.EditTexture != null) placed.Add(b.EditTexture);
                Assert.Equal(3, placed.Count);
                Assert.Equal(3, new HashSet<Texture>(placed).Count);
            }
        }

        // Saved paths: the card images live in wedding_card (CardItemData and GetCardPath), the slot photos in
        // wedding (GetLoadPath, CLearFile); the reveal's ClearFile removes the slot photos but keeps the card.
        [Fact]
        public void SavedPaths_CardFilesKept_SlotPhotosCleared()
        {
            TaskSystem mission = BootWedding();
            var item = new CardItemData { path = "a.png", cardPath = "a_card.png" };
            string cardDir = Path.Combine(Application.persistentDataPath, "wedding_card");
            Assert.Equal("file://" + Path.Combine(cardDir, "a.png"), item.GetLoadPath());
            Assert.Equal(item.GetCardPath(), WeddingSceneData.GetCardPath("a_card.png"));

            GameSaveModule save = GameHost.Get<GameSaveModule>();
            save.WeddingResultData = FinishedCard(mission);
            string photoDir = Path.Combine(Application.persistentDataPath, "wedding");
            Directory.CreateDirectory(photoDir);
            File.WriteAllBytes(Path.Combine(photoDir, "p0.jpg"), Photo(4, 4, Color.red).EncodeToJPG());
            save.WeddingResultData.cardData.list.Add(new CardTextureItemData { index = 0, enable = true, path = "p0.jpg" });
            Assert.Equal("file://" + Path.Combine(photoDir, "p0.jpg"), WeddingSceneData.GetLoadPath("p0.jpg"));

            CardMakerShowControl show = Add<CardMakerShowControl>("wedding_card_show");
            Set(show, "m_TapButton", Add<CocoUINormalButton>("tap", show.transform));
            Set(show, "m_RawCard", Add<RawImage>("card", show.transform));
            show.SetResultData(save.WeddingResultData);
            show.StartCoroutine(show.LoadCard());
            EngineLoop.RunFrames(10);
            Assert.False(File.Exists(Path.Combine(photoDir, "p0.jpg")));
            Assert.True(File.Exists(Path.Combine(cardDir, "1_card.png")));
        }

        // Album grid: at least six places (empty ones pad the grid), two rows, numbered from 1; no saved card gives
        // six empty places.
        [Fact]
        public void AlbumGrid_PadsToSix_TwoRows()
        {
            BootWedding();
            GameSaveModule save = GameHost.Get<GameSaveModule>();
            AlbumPopupControl empty = OpenAlbum();
            Assert.Empty(AlbumItems(empty));
            Assert.Equal(6, Get<GridLayoutGroup>(empty, "_itemRoot").transform.childCount);
            UnityEngine.Object.Destroy(empty.gameObject);

            for (int i = 0; i < 7; i++)
                save.CardData.AddItemData(new CardItemData { path = "none.png", cardPath = "none_card.png", result = WeddingResultType.Great });
            AlbumPopupControl popup = OpenAlbum();
            GridLayoutGroup grid = Get<GridLayoutGroup>(popup, "_itemRoot");
            List<AlbumItem> items = AlbumItems(popup);
            Assert.Equal(7, items.Count);
            Assert.Equal(7, grid.transform.childCount);
            Assert.Equal("7", Get<Text>(items[6], "_itemIndex").text);
            Assert.Equal(4 * 300 + 3 * 20, ((RectTransform)grid.transform).rect.width);
        }
    }
}
