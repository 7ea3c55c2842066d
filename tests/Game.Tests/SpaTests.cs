/*
 * Builds the spa scene by hand and drives it with simulated finger input, then checks that each
 * finished step ticks its task and that Complete moves the game on. Mission clears SpaData and
 * boots the tasks. SpaScene then enters the scene, registers the tool prefabs through Prefabs, and
 * wires the scene root with its partners from Partner before activating it. Face, Spots, Drag and
 * Rinse turn face UVs into screen points and replay a gesture frame by frame. They depend on the
 * head quad that SpaScene installs and on SpaData.CharacterControl naming the current partner.
 * Dispose resets purchase approval after every test, so a test stays unpaid unless it buys the
 * pack itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Task;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;
using static Game.Tests.SceneHost;

namespace Game.Tests
{
    /// <summary>Area spa (J31): the spa scene as it is held, worked through with the drag tools as a finger would.</summary>
    public class SpaTests : IDisposable
    {
        public void Dispose()
        {
            // Tests that buy the Spa pack switch approval on; switching it off here keeps the
            // unpaid test from inheriting a purchase.
            PSDKMgr.Instance.GetBillingService().ApprovePurchases = false;
            // xUnit calls Dispose after each test body, so this check runs once per test after
            // billing is reset.
            CheckNoEngineExceptions();
        }

        /// <summary>
        /// Static and replaced on every SpaScene call; it holds the canvas node that the plant,
        /// guide, scroll and Complete button are created under.
        /// </summary>
        static GameObject _ui;

        /// <summary>Boots with a mission of the given tasks, the first one started (it opens the scene).</summary>
        static TaskSystem Mission(params TaskItem[] tasks)
        {
            // Runs before SceneHost.Mission, because starting the first task opens the scene, so
            // SpaData is cleaned before anything reads it.
            SpaData.Instance.Clean();
            return SceneHost.Mission(0, tasks);
        }

        static TaskItem Task(TaskType type, List<SpaCategory> steps)
        {
            // Each step becomes one target named by GetTypeName; Ticked later looks it up by that
            // same name with Single, so a step listed twice would make Ticked throw.
            TaskItem item = new TaskItem(type);
            foreach (SpaCategory step in steps) item.TaskTargetItems.Add(new TaskTargetItem { TargetItem = step.GetTypeName() });
            return item;
        }

        /// <summary>A drag tool as the plant prefabs hold it: icon, the point the icon follows, the drag root.</summary>
        static T Tool<T>(Transform plant, SpaCategory category) where T : SpaDragButton
        {
            // The tool node is named by category.ToString(), which is how the one-argument Tool
            // overload finds it again with FindNamed.
            T tool = Node<T>(category.ToString(), plant);
            Transform iconPos = Node("iconPos", tool.transform).transform;
            Set(tool, "m_Icon", Node("icon", tool.transform));
            Set(tool, "m_IconPos", iconPos.gameObject);
            // The drag transform is the iconPos node itself, so dragging moves the point the icon
            // follows, not the tool root.
            Set(tool, "m_DragTrans", iconPos);
            Set(tool, "m_DragRoot", plant);
            Set(tool, "m_category", category);
            // Not every SpaDragButton subtype has these fields; any ArgumentException from Set is
            // ignored, so one helper serves all the tool types.
            foreach (string f in new[] { "m_Shadow", "iconImage" }) try { Set(tool, f, Node(f, tool.transform)); } catch (ArgumentException) { }
            // Same pattern for the mask textures: a tool type without brushMask or canvasMask
            // simply keeps no texture.
            foreach (string f in new[] { "brushMask", "canvasMask" }) try { Set(tool, f, new Texture2D(31, 31)); } catch (ArgumentException) { }
            return tool;
        }

        static void Bar(Component tool, string field)
        {
            // Creates a "bar" node with an Image child named "fill" and assigns that Image, not
            // the bar, to the given field.
            Set(tool, field, Node<Image>("fill", Node("bar", tool.transform).transform));
        }

        static void Prefabs()
        {
            // Registers every prefab the girl's steps need. The groom test adds cleaner_boy and
            // pimple itself before calling SpaScene, because they are not created here.
            SpaCategoryButton category = Prefab("spa_category").AddComponent<SpaCategoryButton>();
            Objects(category, "m_BgImage", "m_FinishedObj");
            Fields<Image>(category, "m_Icon", "_bgImage");
            Prefab("particle_spa_face");

            Tool<SpaCleanserButton>(Prefab("spa_plant/cleaner").transform, SpaCategory.Cleanser);

            GameObject mask = Prefab("spa_plant/mask");
            SpaMaskControl maskControl = mask.AddComponent<SpaMaskControl>();
            Objects(maskControl, "m_CucumberParent", "m_MaskParent");
            SpaTrayView tray = Node<SpaTrayView>("tray", mask.transform);
            // Two tray slots, matching the two cucumber paste buttons created below.
            Set(tray, "m_IconPosTranses", new[] { Node("slot0", tray.transform).transform, Node("slot1", tray.transform).transform });
            Set(tray, "m_StartPos", new Vector3(0, -300, 0));
            Set(maskControl, "m_TrayPrefab", tray);
            Tool<SpaCleanserButton>(mask.transform, SpaCategory.Mask);
            // Each cucumber button gets only an icon Image; the bride test finds both with
            // FindObjectsOfType and presses each twice.
            for (int i = 0; i < 2; i++) Fields<Image>(Node<SpaPasteButton>("cucumber" + i, mask.transform), "m_IconImage");

            Transform mix = Prefab("spa_plant/mix").transform;
            SpaSteamButton steam = Tool<SpaSteamButton>(mix, SpaCategory.Steam);
            Bar(steam, "m_Progress");
            Fields<Image>(steam, "m_IconImage");
            // The steam particles are placed at the icon point, so they move with the dragged
            // icon; the perfume tool is wired the same way.
            Set(steam, "m_ParticlePos", Get<GameObject>(steam, "m_IconPos").transform);
            Fields<ParticleSystem>(Tool<SpaConcealerButton>(mix, SpaCategory.Concealer), "m_Particle");
            SpaPerfumeButton perfume = Tool<SpaPerfumeButton>(mix, SpaCategory.Perfume);
            Bar(perfume, "m_Progress");
            Set(perfume, "m_ParticlePos", Get<GameObject>(perfume, "m_IconPos").transform);
        }

        static SpaCharacterControl Partner(Transform root, string name)
        {
            // Each partner gets an effect root and four guides, two for pimples and two for
            // pouches, each with six icon nodes icon0 to icon5.
            SpaCharacterControl control = Node<SpaCharacterControl>(name, root);
            Objects(control, "_effectRoot");
            foreach (string guide in new[] { "m_GirlPimpleGuide", "m_BoyPimpleGuide", "m_GirlPouchGuide", "m_BoyPouchGuide" })
            {
                SpaGuide g = Node<SpaGuide>(guide, control.transform);
                Set(g, "m_Icons", Enumerable.Range(0, 6).Select(i => Node("icon" + i, g.transform)).ToList());
                // The guide is stored on the control under the same field name its node was given.
                Set(control, guide, g);
            }
            return control;
        }

        /// <summary>Enters the Spa scene as the task does and creates it as it is held; runs its first frames.</summary>
        static SpaSceneManager SpaScene()
        {
            // The scene ID is entered first, as the task does, and the objects are built
            // afterwards.
            CocoMainController.EnterScene(CocoSceneID.Spa);
            Prefabs();
            GameObject root = Node("SpaSceneManager");
            // The root stays inactive while components are added and wired. Unity runs Awake and
            // OnEnable on inactive objects only when they are activated, so the scripts see filled
            // fields when they start.
            root.SetActive(false);
            Camera main = MainCamera(root.transform);
            main.transform.position = new Vector3(0, 0, -2);
            SpaParticleControl particles = main.gameObject.AddComponent<SpaParticleControl>();
            Fields<ParticleSystem>(particles, "m_pimple", "m_Steam", "m_Perfume");

            // The UI lies 100 in front of the UI camera, as the canvas plane.
            _ui = Node("ui", root.transform);
            _ui.transform.position = new Vector3(0, 0, 100);
            // The canvas renders through the UI camera, while Face and Rinse project face points
            // through Camera.main.
            _ui.AddComponent<Canvas>().worldCamera = CocoMainController.UICamera;

            SpaSceneManager scene = root.AddComponent<SpaSceneManager>();
            SpaSceneUIControl ui = root.AddComponent<SpaSceneUIControl>();
            Objects(ui, "_UIPanel", "_selectButtons");
            SpaCategoryControl categories = root.AddComponent<SpaCategoryControl>();
            Set(categories, "m_UICollider", Node<BoxCollider>("uiBlock", root.transform));
            // The collider is read back through Get and moved to x = 1000 after assignment, so the
            // position is changed on the object the category control holds.
            Get<BoxCollider>(categories, "m_UICollider").transform.position = new Vector3(1000, 0, 0);
            CocoScrollControl scroll = Node<CocoScrollControl>("categoryScroll", _ui.transform);
            Set(scroll, "m_ScrollRect", scroll.gameObject.AddComponent<ScrollRect>());
            Set(scroll, "m_GridGroup", Node<GridLayoutGroup>("grid", scroll.transform));
            Set(categories, "m_CategoryScroll", scroll);
            Set(categories, "UICamera", CocoMainController.UICamera);

            SpaPlantControl plant = Node<SpaPlantControl>("plant", _ui.transform);
            Set(plant, "m_HidePos", new Vector3(0, -300, 0));
            Fields<Mask>(plant, "_ItemPanelMask");
            DragGuideControl guide = Node<DragGuideControl>("dragGuide", _ui.transform);
            Set(guide, "_spriteAnimation", Node<SpriteAnimation>("hand", guide.transform));
            Set(plant, "_dragGuideControl", guide);
            Objects(plant, "m_mask", "_guideEndPos");
            Set(categories, "m_PlantControl", plant);

            GameSpaNozzleItemView nozzle = Node<GameSpaNozzleItemView>("nozzle", root.transform);
            // A small 0.05 cube collider on the nozzle; Rinse starts its gesture at the nozzle's
            // projected screen point.
            nozzle.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.05f;
            // The showerhead sits on the water particle child; Rinse calls its collision handler
            // directly in place of real particle hits.
            Node<ParticleSystem>("water", nozzle.transform).gameObject.AddComponent<CocoMakeupShowerhead>();
            nozzle.eraseMask = new Texture2D(32, 32);
            // The plant control and the category control hold the same nozzle instance.
            plant.nozzle = nozzle;
            categories.m_NozzleView = nozzle;

            Set(scene, "characterController_girl", Partner(root.transform, "girl"));
            Set(scene, "characterController_boy", Partner(root.transform, "boy"));
            CocoUINormalButton complete = Node<CocoUINormalButton>("complete", _ui.transform);
            // The Common_Complete ID marks this as the Complete button; the tests press it through
            // scene.nextButton.
            complete.ButtonID = CocoUIButtonID.Common_Complete;
            scene.nextButton = complete.gameObject;
            // Activation happens only after every field above is set, which starts the scene
            // scripts.
            root.SetActive(true);
            // Two frames run before the head meshes are read, because the partners' Character
            // bodies are reached only after this point.
            EngineLoop.RunFrames(2);
            // The head model as the asset holds it: a face quad with its UVs, towards the camera.
            foreach (SpaCharacterControl partner in root.GetComponentsInChildren<SpaCharacterControl>())
            {
                // The head becomes a unit quad from -0.5 to 0.5 in local x and y, with UV (0,0) at
                // (-0.5,-0.5) and UV (1,1) at (0.5,0.5). Face and Rinse depend on that mapping.
                Mesh head = partner.Character.Body.GetRenderer(CocoRoleRendererID.Head).sharedMesh;
                head.vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0) };
                head.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
                // Two triangles, 0-1-2 and 0-2-3, cover the whole quad.
                head.triangles = new[] { 0, 1, 2, 0, 2, 3 };
            }
            return scene;
        }

        /// <summary>The screen point of a face UV on the current partner's head.</summary>
        static Vector3 Face(Vector2 uv)
        {
            // Reads the head of whichever partner SpaData currently holds, so the result depends
            // on the role the scene selected.
            Transform head = SpaData.CharacterControl.Character.Body.GetRenderer(CocoRoleRendererID.Head).transform;
            // The UV is shifted by 0.5 into the quad's local space, for example (0.25, 0.75)
            // becomes (-0.25, 0.25, 0). It is then taken to world space and projected through
            // Camera.main.
            return Camera.main.WorldToScreenPoint(head.TransformPoint(new Vector3(uv.x - 0.5f, uv.y - 0.5f, 0)));
        }

        static T Tool<T>(SpaCategory category) where T : Component
        {
            // Finds a tool by its category name as set in the prefab builder, for example "Steam",
            // "Concealer" or "Perfume" under the mix plant.
            return FindNamed<T>(category.ToString());
        }

        /// <summary>A finger presses the tool, drags it over the screen points (a frame each), holds, and lets go.</summary>
        static void Drag(CocoUIDragButton tool, IEnumerable<Vector3> points, float hold = 0f)
        {
            // One event object is reused for the whole gesture. Press and begin-drag fire with its
            // default position, before any point is set.
            PointerEventData e = new PointerEventData(null);
            tool.OnPointerDown(e);
            tool.OnBeginDrag(e);
            foreach (Vector3 p in points)
            {
                e.position = p;
                tool.OnDrag(e);
                // One frame runs per point, so the tool reacts to each position before the next
                // one arrives.
                EngineLoop.RunFrames(1);
            }
            // Keeps the finger down after the last point. The steam test shows 1 second is not
            // enough to finish the step, while 3 seconds is.
            EngineLoop.RunSeconds(hold);
            tool.OnEndDrag(e);
            tool.OnPointerUp(e);
            // A second after release gives the scene time to react before the caller asserts.
            EngineLoop.RunSeconds(1f);
        }

        /// <summary>
        /// The UVs are copied first, but Select is lazy. Face therefore runs as Drag walks the
        /// points, each one after the frames before it have run.
        /// </summary>
        static IEnumerable<Vector3> Spots(IEnumerable<Vector2> uvs) => uvs.ToList().Select(Face);

        /// <summary>A finger takes the nozzle and rinses the face spots; the water lands on each (the engine's particle hit).</summary>
        static void Rinse(IEnumerable<Vector2> uvs)
        {
            GameSpaNozzleItemView nozzle = UnityEngine.Object.FindObjectOfType<GameSpaNozzleItemView>();
            DragGestureSignal drag = GameHost.Get<DragGestureSignal>();
            // The gesture starts where the nozzle projects on screen, so the drag begins on the
            // nozzle.
            Input.mousePosition = Camera.main.WorldToScreenPoint(nozzle.transform.position);
            drag.Dispatch(new DragGesture { Phase = ContinuousGesturePhase.Started, Position = Input.mousePosition });
            CocoMakeupShowerhead water = nozzle.GetComponentInChildren<CocoMakeupShowerhead>();
            // Copies the UVs once; each spot gets a drag update, a water hit and then one frame.
            foreach (Vector2 uv in uvs.ToList())
            {
                drag.Dispatch(new DragGesture { Phase = ContinuousGesturePhase.Updated, Position = Face(uv) });
                Transform head = SpaData.CharacterControl.Character.Body.GetRenderer(CocoRoleRendererID.Head).transform;
                // The hit bounds are centred on the same world point Face projects, so the water
                // lands exactly where the finger is.
                water.OnShowerCollision(new Bounds(head.TransformPoint(new Vector3(uv.x - 0.5f, uv.y - 0.5f, 0)), Vector3.one * 0.01f));
                EngineLoop.RunFrames(1);
            }
            // The gesture ends at its start position, since the mouse position is not updated
            // after the start.
            drag.Dispatch(new DragGesture { Phase = ContinuousGesturePhase.Ended, Position = Input.mousePosition });
            // Waits 1.5 seconds after release so a finished rinse can tick the task and select the
            // next step.
            EngineLoop.RunSeconds(1.5f);
        }

        /// <summary>
        /// Single throws if the step is not in the task or is listed twice.
        /// </summary>
        static bool Ticked(TaskItem task, SpaCategory step) => task.TaskTargetItems.Single(t => t.TargetItem == step.GetTypeName()).Complete;

        // J31: bought Spa pack, the bride's task opens the scene on the bride; the steps come in the category order,
        // each drag tool finishes its step only when all its face points are hit, each finished step ticks the task,
        // the guide shows on the first tray and hides on a drag; Complete completes Spa and goes on.
        [Fact]
        public void J31_BrideSteps_ByDragTools_TickTask_CompleteGoesOn()
        {
            // The bride's task lists every girl step; BridalSaloon is only the follow-up task.
            TaskItem bride = Task(TaskType.Spa, SpaData.girl_Category);
            TaskSystem mission = Mission(bride, new TaskItem(TaskType.BridalSaloon));
            // The pack is bought before SpaScene, so entering the scene does not raise the lock
            // popup that the unpaid test checks.
            PSDKMgr.Instance.GetBillingService().ApprovePurchases = true;
            GameHost.Get<CocoStoreControl>().Buy(CocoStoreID.Spa);
            SpaSceneManager scene = SpaScene();
            // Four seconds let the scene pick the bride and select the first category.
            EngineLoop.RunSeconds(4f);
            Assert.True(SpaData.Instance.CurRoleIsGirl && SpaData.Instance.HaveSelectRole);
            Assert.Equal(new[] { SpaCategory.Cleanser, SpaCategory.Mask, SpaCategory.Mix },
                UnityEngine.Object.FindObjectsOfType<SpaCategoryButton>().Select(b => b.Category));
            Assert.Equal(SpaCategory.Cleanser, scene.GetComponent<SpaCategoryControl>().m_SelectedButton.Category);
            DragGuideControl guide = UnityEngine.Object.FindObjectOfType<DragGuideControl>();
            Assert.True(guide.ShowingGuide);
            Assert.Equal(1, GameHost.Get<GameRoleStateModel>().HaveGuideCount);

            // Cleanser: all spots but one leave the step open; the last spot brings the nozzle; rinsing finishes it.
            List<Vector2> spots = new List<Vector2>(SpaData.Instance.PaintPositionList(true));
            SpaCleanserButton cleanser = Tool<SpaCleanserButton>(SpaCategory.Cleanser);
            // Painting every spot but the first leaves exactly one unpainted, as the next asserts
            // show.
            Drag(cleanser, Spots(spots.Skip(1)));
            Assert.False(guide.ShowingGuide);
            Assert.Single(SpaData.Instance.PaintPositionList(true));
            Drag(cleanser, Spots(spots.Take(1)));
            Assert.Empty(SpaData.Instance.PaintPositionList(true));
            Assert.False(Ticked(bride, SpaCategory.Cleanser));
            // Rinsing only part of the spots leaves the step open; only the full rinse ticks it.
            Rinse(spots.Skip(2));
            Assert.False(Ticked(bride, SpaCategory.Cleanser));
            Rinse(spots);
            Assert.True(Ticked(bride, SpaCategory.Cleanser));
            Assert.Equal(SpaCategory.Mask, scene.GetComponent<SpaCategoryControl>().m_SelectedButton.Category);

            // Mask: cream on every spot, two cucumber slices on and off again, then rinse.
            EngineLoop.RunSeconds(1f);
            Drag(Tool<SpaCleanserButton>(SpaCategory.Mask), Spots(spots));
            SpaPasteButton[] cucumbers = UnityEngine.Object.FindObjectsOfType<SpaPasteButton>();
            PointerEventData finger = new PointerEventData(null);
            // The first press on each cucumber puts it on; both on makes InCucumberFinished true,
            // but Mask still waits for its rinse.
            foreach (SpaPasteButton c in cucumbers) { c.OnPointerDown(finger); c.OnPointerUp(finger); EngineLoop.RunSeconds(1f); }
            Assert.True(SpaData.Instance.InCucumberFinished());
            EngineLoop.RunSeconds(1f);
            Assert.False(Ticked(bride, SpaCategory.Mask));
            // The second press on each cucumber takes it off again before the rinse.
            foreach (SpaPasteButton c in cucumbers) { c.OnPointerDown(finger); c.OnPointerUp(finger); EngineLoop.RunSeconds(1f); }
            Rinse(spots);
            Assert.True(Ticked(bride, SpaCategory.Mask));
            Assert.Equal(SpaCategory.Mix, scene.GetComponent<SpaCategoryControl>().m_SelectedButton.Category);

            // Mix: the steamer held on the face, the concealer over its spots, the perfume held.
            EngineLoop.RunSeconds(1f);
            // Held for 1 second, the steamer leaves its step open; the repeat below holds for 3
            // seconds and ticks it.
            Drag(Tool<SpaSteamButton>(SpaCategory.Steam), Spots(spots.Take(1)), 1f);
            Assert.False(Ticked(bride, SpaCategory.Steam));
            Drag(Tool<SpaSteamButton>(SpaCategory.Steam), Spots(spots.Take(1)), 3f);
            Assert.True(Ticked(bride, SpaCategory.Steam));
            // The concealer has its own spot list; skipping its first spot keeps the step open
            // until all of them are hit.
            List<Vector2> concealer = SpaData.Instance.ConcealerPosition(true).m_PosData;
            Drag(Tool<SpaConcealerButton>(SpaCategory.Concealer), Spots(concealer.Skip(1)));
            Assert.False(Ticked(bride, SpaCategory.Concealer));
            Drag(Tool<SpaConcealerButton>(SpaCategory.Concealer), Spots(concealer));
            Assert.True(Ticked(bride, SpaCategory.Concealer));
            Drag(Tool<SpaPerfumeButton>(SpaCategory.Perfume), Spots(spots.Take(1)), 3f);
            Assert.True(Ticked(bride, SpaCategory.Perfume));
            // All girl steps are done at this point, which also shows the Complete button.
            Assert.True(SpaData.Instance.CompleteAllTask(SpaData.Instance.m_CharacterControl_girl));
            Assert.True(scene.nextButton.activeSelf);

            Click(scene.nextButton.GetComponent<CocoUINormalButton>());
            EngineLoop.RunSeconds(1f);
            Assert.True(bride.TaskCompleteState);
            // Complete leads to DressUp, not to the Spa scene again.
            Assert.Equal(CocoSceneID.DressUp, GameHost.Get<GameGlobalData>().CurSceneID);
        }

        // J31: the groom's task opens the scene on the groom, whose steps start with his cleanser (his own spots);
        // the finished step ticks Spa_boy and the pimple step follows; Complete completes Spa_boy and goes on.
        [Fact]
        public void J31_GroomCleanser_TicksSpaBoy_CompleteGoesOn()
        {
            TaskItem groom = Task(TaskType.Spa_boy, SpaData.boy_Category);
            Mission(groom, new TaskItem(TaskType.GroomSaloon));
            PSDKMgr.Instance.GetBillingService().ApprovePurchases = true;
            GameHost.Get<CocoStoreControl>().Buy(CocoStoreID.Spa);
            // Groom-only prefabs are added before SpaScene, because the shared prefab builder
            // makes only the girl's tools.
            Tool<SpaCleanserButton>(Prefab("spa_plant/cleaner_boy").transform, SpaCategory.Cleanser_Boy);
            Prefab("spa_plant/pimple");
            SpaSceneManager scene = SpaScene();
            EngineLoop.RunSeconds(4f);
            Assert.False(SpaData.Instance.CurRoleIsGirl);
            Assert.Equal(new[] { SpaCategory.Cleanser_Boy, SpaCategory.Pimple, SpaCategory.Mix_Boy },
                UnityEngine.Object.FindObjectsOfType<SpaCategoryButton>().Select(b => b.Category));

            List<Vector2> spots = new List<Vector2>(SpaData.Instance.PaintPositionList(false));
            // The groom's paint list holds nine spots, separate from the bride's list.
            Assert.Equal(9, spots.Count);
            Drag(Tool<SpaCleanserButton>(SpaCategory.Cleanser_Boy), Spots(spots));
            Rinse(spots);
            Assert.True(Ticked(groom, SpaCategory.Cleanser_Boy));
            Assert.Equal(SpaCategory.Pimple, scene.GetComponent<SpaCategoryControl>().m_SelectedButton.Category);

            // Complete is pressed after only the cleanser step, and the groom's task still
            // completes.
            Click(scene.nextButton.GetComponent<CocoUINormalButton>());
            EngineLoop.RunSeconds(1f);
            Assert.True(groom.TaskCompleteState);
            Assert.Equal(CocoSceneID.DressUp, GameHost.Get<GameGlobalData>().CurSceneID);
        }

        // J25/J31: unpaid, entering Spa shows the scene-lock popup; closing it leaves the lock and no partner is picked.
        [Fact]
        public void J31_Unpaid_SceneLockPopup_LockHolds()
        {
            // Nothing is bought, and Dispose has reset approval, so the scene meets a locked Spa.
            Mission(Task(TaskType.Spa, SpaData.girl_Category));
            SpaScene();
            Assert.NotNull(ShownPopup("SceneLock"));
            ShownPopup("SceneLock").CloseBtnClick();
            EngineLoop.RunSeconds(3f);
            Assert.True(GameHost.Get<GameGlobalData>().IsSceneLock(CocoSceneID.Spa));
            // After closing the popup no partner has been picked, so SpaData still has no selected
            // role.
            Assert.False(SpaData.Instance.HaveSelectRole);
        }

        // The step order per partner: the first unfinished scene step, the bride's and the groom's lists.
        [Fact]
        public void StepOrder_PerPartner()
        {
            // Bare controls with no scene; isGirl is private and set by reflection on the girl
            // only, so the boy keeps the default false.
            SpaCharacterControl girl = Node<SpaCharacterControl>("girl"), boy = Node<SpaCharacterControl>("boy");
            typeof(SpaCharacterControl).GetField("isGirl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(girl, true);
            // With empty finish lists, GetSpaCategory returns each partner's first step; after
            // that step is added, it returns the next one.
            girl.finishList = new List<SpaCategory>();
            boy.finishList = new List<SpaCategory>();
            Assert.Equal(SpaCategory.Cleanser, SpaData.Instance.GetSpaCategory(girl));
            Assert.Equal(SpaCategory.Cleanser_Boy, SpaData.Instance.GetSpaCategory(boy));
            girl.finishList.Add(SpaCategory.Cleanser);
            boy.finishList.Add(SpaCategory.Cleanser_Boy);
            Assert.Equal(SpaCategory.Mask, SpaData.Instance.GetSpaCategory(girl));
            Assert.Equal(SpaCategory.Pimple, SpaData.Instance.GetSpaCategory(boy));
        }
    }
}
