/*
 * Wedding-card journey tests: they build by hand the objects that the dance scene, the card
 * prefabs and the album popup would hold, wiring private fields through SceneHost's Node, Set, Get
 * and Sized. They then drive the card editor, the card reveal and the album through their public
 * methods, pointer handlers and button clicks. A typical test boots with a ThanksCard mission on
 * card 1 and fills the editor's slots by simulated drags or the Random button. It then checks what
 * each slot and button holds, whether the OK button shows, and the image files and save data
 * written under persistentDataPath. EngineLoop.RunFrames and RunSeconds advance coroutines between
 * steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Game.SaveModule;
using Game.Task;
using Game.Wedding;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;
using static Game.Tests.SceneHost;

namespace Game.Tests
{
    public class CardsTests
    {
        // ---- the host's part: the objects the dance scene, the card prefabs and the album popup hold ----

        static PointerEventData Pointer(Vector2 pos)
        {
            // Only the screen position is set. The same kind of event serves as both the begin and
            // the end of every simulated drag.
            return new PointerEventData(EventSystem.current) { position = pos };
        }

        /// <summary>Boots with a wedding mission on card 1 and gives the card prefabs.</summary>
        static TaskSystem BootWedding()
        {
            // CardPrefabs(1) supplies the prefabs for the same card index that the mission's
            // wedding data names.
            TaskSystem mission = BootWithMission(new TaskItem(TaskType.ThanksCard));
            mission.WeddingData.index_Card = 1;
            CardPrefabs(1);
            return mission;
        }

        static Camera UICamera()
        {
            Camera cam = Node<Camera>("UICamera");
            cam.orthographic = true;
            // An orthographic size of half the screen height makes one world unit equal one screen
            // pixel. With the camera at the origin, a world point such as (400, 300) lands 400 and
            // 300 pixels from the screen centre.
            cam.orthographicSize = Screen.height / 2f;
            cam.transform.position = new Vector3(0, 0, -10);
            return cam;
        }

        /// <summary>The dance scene's card editor, as the scene holds it; LoadRightCard as the scene's start does.</summary>
        static CardEditManager Editor(Camera cam)
        {
            CardEditManager manager = CardEditor(null, cam);
            // The two anchors are placed at opposite corners around the centre, as the scene
            // places them.
            Get<Transform>(manager, "m_Anchor_Left").position = new Vector3(-400, -300, 0);
            Get<Transform>(manager, "m_Anchor_Right").position = new Vector3(400, 300, 0);
            manager.LoadRightCard("Anna-Ben");
            // The editor is left inactive, so each test activates it and chooses the dance or the
            // game state itself.
            manager.gameObject.SetActive(false);
            return manager;
        }

        static List<CardEditDragButton> Buttons(CardEditManager manager)
        {
            // Reads the editor's private list of drag buttons, one per photo once PlayList has
            // run.
            return Get<List<CardEditDragButton>>(manager, "m_DragButtonList");
        }

        static Vector2 ScreenOf(Camera cam, Component target)
        {
            // Gives the screen point of a UI object as seen by the UI camera. This is the drop
            // position the simulated drags use.
            return RectTransformUtility.WorldToScreenPoint(cam, target.transform.position);
        }

        static void DragButtonTo(CardEditDragButton button, Vector2 screen)
        {
            // Begin and end both fall on the target point, with no OnDrag call between them.
            button.OnBeginDrag(Pointer(screen));
            button.OnEndDrag(Pointer(screen));
        }

        static Texture2D Photo(int w, int h, Color32 c)
        {
            var tex = new Texture2D(w, h, TextureFormat.RGBA32, false);
            var px = new Color32[w * h];
            // Every pixel gets the same colour, so the photos differ only by size and colour.
            for (int i = 0; i < px.Length; i++) px[i] = c;
            tex.SetPixels32(px);
            tex.Apply();
            return tex;
        }

        static bool IsPng(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            // Checks the first four bytes of the PNG signature, 0x89 followed by "PNG". The length
            // test keeps short files from being indexed past their end.
            return b.Length > 8 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G';
        }

        /// <summary>The dance editor opened on three photos, as LoadPhotoEdit opens it.</summary>
        static CardEditManager OpenEditor(Camera cam, List<Texture> photos)
        {
            // Follows the scene's order: activate, switch to the dance state, hand over the
            // photos, then play the guide.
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
            WeddingSceneData sceneData = StartDanceModule();
            Camera cam = UICamera();

            // The flash mask and the shot-display prefab are private fields, so they are wired
            // before Init.
            CardEditShootControl shoot = Node<CardEditShootControl>("shoot");
            shoot.SetShootCamera(cam);
            Set(shoot, "m_MaskImage", Node<Image>("flash", shoot.transform));
            Set(shoot, "m_ShowImagePrefabs", Node<CardEditShootShow>("show", shoot.transform));
            shoot.Init();
            int shots = 0;
            for (int i = 0; i < 3; i++)
            {
                // Each Play runs as a coroutine and counts its callback. The assert of three shots
                // requires each Play to finish within its 0.4 seconds of engine time.
                shoot.StartCoroutine(shoot.Play(() => shots++));
                EngineLoop.RunSeconds(0.4f);
            }
            Assert.Equal(3, shots);
            // Each shot also adds its texture to the wedding scene data, which later feeds the
            // editor.
            Assert.Equal(3, sceneData.textureList.Count);
            Assert.All(sceneData.textureList, t => Assert.True(t.width > 0 && t.height > 0));

            CardEditManager manager = OpenEditor(cam, sceneData.textureList);
            CardMakerItem card = manager.CardItem;
            GameObject ok = Get<GameUIScaleButton>(manager, "m_ButtonOk").gameObject;
            Assert.Equal(3, Buttons(manager).Count);

            // Drops the first photo on slot 1. The slot then holds that exact texture, while slots
            // 0 and 2 stay empty, so OK stays hidden.
            DragButtonTo(Buttons(manager)[0], ScreenOf(cam, card.m_RawImageArray[1]));
            Assert.True(card.GetTextureEnable(1));
            Assert.Same(sceneData.textureList[0], card.GetImage(1).texture);
            Assert.True(Buttons(manager)[0].IsUsed); // "used" means emptied
            Assert.False(ok.activeSelf);

            // Random fills the slots still empty, which finishes the card and shows OK.
            Click(Get<CocoUINormalButton>(manager, "m_ButtonRandom"));
            Assert.True(card.IsFinished);
            Assert.True(ok.activeSelf);

            var steps = new List<WeddingSceneStep>();
            Action<WeddingSceneStep> listener = s => steps.Add(s);
            // The signal is static, so the listener is removed in finally and no later test sees
            // it, even if the click throws.
            WeddingSignals.StepCompleteSingal.AddListener(listener);
            try { Click(ok.GetComponent<GameUIScaleButton>()); }
            finally { WeddingSignals.StepCompleteSingal.RemoveListener(listener); }
            // The OK click raises exactly one step event, the dance photo edit.
            Assert.Equal(new[] { WeddingSceneStep.EditPhoto_Dance }, steps);

            // The dance scene's save (PlayGame "Skip", then SaveCardTexture).
            card.SaveTexture();
            TabTale.Pair<string, string> names = manager.SaveTexture();
            string cardDir = Path.Combine(Application.persistentDataPath, "wedding_card");
            Assert.True(IsPng(Path.Combine(cardDir, names.First)));
            Assert.True(IsPng(Path.Combine(cardDir, names.Second)));
            var big = new Texture2D(2, 2);
            // LoadImage replaces the 2x2 placeholder size with the size stored in the PNG.
            big.LoadImage(File.ReadAllBytes(Path.Combine(cardDir, names.Second)));
            Assert.Equal(new Vector2(800, 600), new Vector2(big.width, big.height));

            Assert.Equal(1, card.m_SaveData.cardIndex);
            Assert.Equal(3, card.m_SaveData.list.Count);
            foreach (CardTextureItemData item in card.m_SaveData.list)
                Assert.True(IsPng(Path.Combine(Application.persistentDataPath, "wedding", item.path)));
            // The three slot photos are saved under three different paths, so none overwrites
            // another.
            Assert.Equal(3, new HashSet<string>(card.m_SaveData.list.ConvertAll(x => x.path)).Count);
            Assert.Empty(EngineLoop.Exceptions);
        }

        /// <summary>The finished card of a wedding as J39 leaves it: the two card PNGs and the result data.</summary>
        static WeddingResultData FinishedCard(TaskSystem mission, int width = 64, int height = 48)
        {
            // Writes two solid red PNGs: a half-size small card and a full-size big card. With the
            // defaults these are 32x24 and 64x48, which is why later checks expect widths of 32
            // and 64. The card data is initialised and the background data is left empty.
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
            // The album item prefab is 300x200, and its private fields are wired to child nodes.
            AlbumItem item = Sized(Prefab("Albumitem").AddComponent<AlbumItem>(), 300, 200);
            Set(item, "_mainImage", Sized(Node<RawImage>("image", item.transform), 300, 200));
            Set(item, "_evaluateTip", Node<Image>("tip", item.transform));
            Set(item, "_cardButton", Node<CocoUINormalButton>("button", item.transform));
            Set(item, "_itemIndex", Node<Text>("index", item.transform));
            Set(item, "m_ResultText", Node<Text>("result", item.transform));

            AlbumPopupControl popup = Node<AlbumPopupControl>("AlbumPopup");
            GridLayoutGroup grid = Node<GridLayoutGroup>("grid", popup.transform);
            // A cell size of 300x200 and a gap of 20 give the grid width checked in
            // AlbumGrid_PadsToSix_TwoRows.
            grid.cellSize = new Vector2(300, 200);
            grid.spacing = new Vector2(20, 20);
            Set(popup, "_itemRoot", grid);
            CardImageControl image = Node<CardImageControl>("card_image", popup.transform);
            Set(image, "_closeButton", Node<CocoUINormalButton>("close", image.transform));
            Set(image, "_closebg", Node<CocoUINormalButton>("close_bg", image.transform));
            Set(image, "_mask", Node("mask", image.transform));
            GameObject panel = Node("panel", image.transform);
            Set(image, "_manPanel", panel);
            Set(image, "_mainImage", Sized(Node<RawImage>("image", panel.transform), 600, 400));
            Set(popup, "_cardImageControl", image);
            // Three frames let the popup's start-up fill the grid before the caller looks at it.
            EngineLoop.RunFrames(3);
            return popup;
        }

        static List<AlbumItem> AlbumItems(AlbumPopupControl popup)
        {
            // Only children that carry an AlbumItem count. The padding places are grid children
            // without one.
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

            CardMakerShowControl show = Node<CardMakerShowControl>("wedding_card_show");
            Set(show, "m_TapButton", Node<CocoUINormalButton>("tap", show.transform));
            RawImage rawCard = Node<RawImage>("card", show.transform);
            Set(show, "m_RawCard", rawCard);
            // LoadCard runs as a coroutine, and ten frames let it load the image and record the
            // card.
            show.SetResultData(save.WeddingResultData);
            show.StartCoroutine(show.LoadCard());
            EngineLoop.RunFrames(10);
            // The reveal shows the big card, 64 wide, while the album record keeps the small
            // card's path.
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
            // The album item shows the small image, 64 / 2 = 32 wide, numbered from 1.
            Assert.Equal(32, Get<RawImage>(items[0], "_mainImage").texture.width);
            Assert.Equal("1", Get<Text>(items[0], "_itemIndex").text);

            Click(Get<CocoUINormalButton>(items[0], "_cardButton"));
            // One second lets the large-card view open before it is checked. The view then shows
            // the 64-wide big image.
            EngineLoop.RunSeconds(1f);
            CardImageControl image = Get<CardImageControl>(popup, "_cardImageControl");
            Assert.True(image.ShowCard);
            Assert.Equal(64, Get<RawImage>(image, "_mainImage").texture.width);
            // The back button is handled, so it returns true, and it closes the large card.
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
            var photos = new List<Texture> { Photo(40, 30, Color.red), Photo(40, 30, Color.green), Photo(40, 30, Color.blue), Photo(40, 40, Color.white) };
            CardEditManager manager = OpenEditor(cam, photos);
            CardMakerItem card = manager.CardItem;
            List<CardEditDragButton> buttons = Buttons(manager);
            // Each button gets its own point, 180 apart upward from y = 600, so the button
            // positions stay apart from one another.
            for (int i = 0; i < buttons.Count; i++) buttons[i].transform.localPosition = new Vector3(0, 600 + 180 * i, 0); // the grid's layout
            GameObject ok = Get<GameUIScaleButton>(manager, "m_ButtonOk").gameObject;

            // A drop near the screen's lower-left corner hits no slot, so the first button keeps
            // its photo.
            DragButtonTo(buttons[0], new Vector2(5, 5));
            Assert.False(buttons[0].IsUsed);
            for (int i = 0; i < 3; i++) DragButtonTo(buttons[i], ScreenOf(cam, card.m_RawImageArray[i]));
            Assert.True(ok.activeSelf);

            // The square fourth photo, dropped on the filled slot 0, swaps places: the slot takes
            // photo 3 and button 3 takes photo 0. All three slots stay filled, so OK still shows.
            DragButtonTo(buttons[3], ScreenOf(cam, card.m_RawImageArray[0]));
            Assert.Same(photos[3], card.GetImage(0).texture);
            // A square photo in the 200x150 slot is fitted whole: 150x150.
            CardEditMaskItem slot0 = card.MaskShowRoot.GetComponentsInChildren<CardEditMaskItem>()[0];
            Assert.Equal(new Vector2(150, 150), Get<RawImage>(slot0, "m_RawIamge").rectTransform.rect.size);
            Assert.Same(photos[0], buttons[3].EditTexture);
            Assert.True(ok.activeSelf);

            CardEditMaskItem slot1 = card.MaskShowRoot.GetComponentsInChildren<CardEditMaskItem>()[1];
            // Dragging slot 1 onto its own emptied button returns photo 1 to that button. This
            // empties the slot and hides OK.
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
            // The game state is used here, with no dance guide; the photos are the same three.
            manager.SetGameState();
            manager.PlayList(photos);
            GameObject ok = Get<GameUIScaleButton>(manager, "m_ButtonOk").gameObject;
            CardMakerItem card = manager.CardItem;
            // The shuffle can differ each round, so six rounds are run. In each round the slots
            // and buttons together must hold exactly three textures, all different, which means
            // every photo sits in exactly one place.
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
            // The static GetCardPath gives the same result as the instance GetCardPath.
            Assert.Equal(item.GetCardPath(), WeddingSceneData.GetCardPath("a_card.png"));

            GameSaveModule save = GameHost.Get<GameSaveModule>();
            save.WeddingResultData = FinishedCard(mission);
            string photoDir = Path.Combine(Application.persistentDataPath, "wedding");
            Directory.CreateDirectory(photoDir);
            File.WriteAllBytes(Path.Combine(photoDir, "p0.jpg"), Photo(4, 4, Color.red).EncodeToJPG());
            // Adds a JPG slot photo in the wedding folder to the card data, so the reveal has a
            // slot photo to clear.
            save.WeddingResultData.cardData.list.Add(new CardTextureItemData { index = 0, enable = true, path = "p0.jpg" });
            Assert.Equal("file://" + Path.Combine(photoDir, "p0.jpg"), WeddingSceneData.GetLoadPath("p0.jpg"));

            CardMakerShowControl show = Node<CardMakerShowControl>("wedding_card_show");
            Set(show, "m_TapButton", Node<CocoUINormalButton>("tap", show.transform));
            Set(show, "m_RawCard", Node<RawImage>("card", show.transform));
            show.SetResultData(save.WeddingResultData);
            show.StartCoroutine(show.LoadCard());
            EngineLoop.RunFrames(10);
            // After the reveal the slot photo is gone, while the big card image is kept.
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
            // With no saved card the grid still holds six children, none of them an AlbumItem.
            Assert.Equal(6, Get<GridLayoutGroup>(empty, "_itemRoot").transform.childCount);
            // The empty popup is destroyed before the second popup is built.
            UnityEngine.Object.Destroy(empty.gameObject);

            for (int i = 0; i < 7; i++)
                save.CardData.AddItemData(new CardItemData { path = "none.png", cardPath = "none_card.png", result = WeddingResultType.Great });
            AlbumPopupControl popup = OpenAlbum();
            GridLayoutGroup grid = Get<GridLayoutGroup>(popup, "_itemRoot");
            List<AlbumItem> items = AlbumItems(popup);
            Assert.Equal(7, items.Count);
            Assert.Equal(7, grid.transform.childCount);
            Assert.Equal("7", Get<Text>(items[6], "_itemIndex").text);
            // Seven items in two rows take four columns, so the grid is 4 × 300 + 3 × 20 = 1260
            // wide.
            Assert.Equal(4 * 300 + 3 * 20, ((RectTransform)grid.transform).rect.width);
        }
    }
}
