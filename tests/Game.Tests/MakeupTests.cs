/*
 * Drives the makeup scene through its tasks and saved data. MakeupScene enters the scene, wires
 * the prefabs and the scene manager's fields by name on an inactive root, then activates the root
 * and runs five seconds. The groom test then taps category and item buttons and checks dressing,
 * saved data, task ticks, the partner switch, Close, and a restart on the same data folder. Two
 * smaller tests build a role from saved makeup and tint a hair material straight from paint data.
 * Dispose runs after every test and checks that the engine recorded no exception.
 */
using System;
using System.Linq;
using Game.Dressup;
using Game.Makeup;
using Game.Task;
using UnityEngine;
using Xunit;
using ZenmeNia;
using static Game.Tests.SceneHost;

namespace Game.Tests
{
    public class MakeupTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test and disposes it afterwards, so this check
        /// runs once after every test in the class.
        /// </summary>
        public void Dispose()
        {
            CheckNoEngineExceptions();
        }

        /// <summary>Enters the makeup scene as the task does and creates it as it is held; runs until the partner's popup is in.</summary>
        private static GameMakeupSceneManager MakeupScene()
        {
            CocoMainController.EnterScene(CocoSceneID.MakeUp);
            // The popup view and its category grid are wired before the scene exists, because the
            // scene looks them up when it starts.
            GameMakeupPopupView popup = Prefab("makeup/MakeupPopup").AddComponent<GameMakeupPopupView>();
            DressHost.Popup(popup, "_categoryScrollGrid");
            MakeupEffectControl effect = Node<MakeupEffectControl>("effect", popup.transform);
            // Each listed particle field of the effect control gets its own ParticleSystem, so the
            // effects a pick plays have something to play on.
            Fields<ParticleSystem>(effect, "_makeupEyeParticle", "_makeupLipParticle", "_paintingParticle", "_hairParticle", "_fingerParticle");
            Set(popup, "_effectControl", effect);
            DressHost.CategoryFields(Prefab("prefabs/Makeup_Category").AddComponent<MakeupCategoryButton>());
            // Registers one item prefab per makeup category under the name "prefabs/Makeup_Item_"
            // plus the category, for example "prefabs/Makeup_Item_Beard".
            foreach (string item in new[] { "Eyecolor", "EyeLash", "Lipstick", "Beard", "Eyebrow", "Moustache" }) DressHost.MakeupItemPrefab("prefabs/Makeup_Item_" + item);
            DressHost.ItemButtonPrefab("button/dressupItem");

            GameObject root = Node("GameMakeupSceneManager");
            // The root is inactive while components are added and fields are set. Unity defers
            // Awake and OnEnable on an inactive object until activation, so they run only once
            // every field below is filled.
            root.SetActive(false);
            GameMakeupSceneManager scene = root.AddComponent<GameMakeupSceneManager>();
            MakeupRoleControl roles = Node<MakeupRoleControl>("roles", root.transform);
            Objects(roles, "_girlRoot", "_boyRoot");
            MakeupCameraControl camera = Node<Camera>("Main Camera", root.transform).gameObject.AddComponent<MakeupCameraControl>();
            Objects(camera, "_girlCameraPos", "_boyCameraPos", "_cameraOriginPos");
            // This distinct position lets the groom test check that the camera moved to the
            // groom's spot, which is (1, 1.5, 1).
            Get<Transform>(camera, "_boyCameraPos").position = new Vector3(1, 1.5f, 1);
            Set(scene, "_makeupRoleControl", roles);
            Set(scene, "_makeupCameraControl", camera);
            Set(scene, "_mainCamera", camera);
            Set(scene, "_uiRoot", Node("UIRoot", root.transform));
            // Activating the root now runs the scene's start-up with every field filled. The five
            // seconds let the partner's popup and camera move finish.
            root.SetActive(true);
            EngineLoop.RunSeconds(5f);
            return scene;
        }

        /// <summary>
        /// Gives the names of all live components of type T, sorted. Assertions therefore compare
        /// lists without depending on creation order.
        /// </summary>
        private static string[] Names<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().Select(b => b.name).OrderBy(n => n).ToArray();
        }

        // J29: the groom's makeup task opens on the groom, in his bathrobe; a beard pick goes on his face, is saved in
        // his makeup data and ticks the task (reported as BeautyArtist_boy); the clear item takes it off; an IAP item
        // opens the store; a hair pick is reported as "HairBoy"; the bride tab shows her categories and her RV
        // category stays locked; Close completes the task and goes on; the next start puts the saved beard on again.
        [Fact]
        public void J29_GroomMakeup_AppliedSavedReported_SwitchPartner_Close_Replayed()
        {
            // The mission's first task targets "Beard" on the groom. The second task is never
            // touched and only fills the mission out.
            TaskSystem mission = Mission(0, TaskWithTarget(TaskType.BeautyArtist_boy, "Beard"), TaskWithTarget(TaskType.GroomSaloon, "shoes"));
            // Adds a second target to the same task, so the hair pick below is checked as a tick
            // too, at index 1.
            mission.TaskItemsList[0].TaskTargetItems.Add(new TaskTargetItem { TargetItem = "HairBoy" });
            MakeupScene();
            CocoRoleEntity groom = GameHost.Get<GameCoupleControl>().Boy;
            Assert.Same(groom, GameHost.Get<CocoRoleControl>().CurRole);
            Assert.True(groom.Dress.ItemIsDressed("spa_bathrobe_boy"));
            Assert.Equal(new Vector3(1, 1.5f, 1), UnityEngine.Object.FindObjectOfType<MakeupCameraControl>().transform.position);
            // The sorted list shows only the groom's four categories; the bride's categories are
            // absent.
            Assert.Equal(new[] { "Beard", "Eyebrow", "HairBoy", "Moustache" }, Names<MakeupCategoryButton>());

            Tap(FindNamed<MakeupCategoryButton>("Beard"));
            Tap(FindNamed<MakeupItemButton>("Beard_1"));
            Assert.True(groom.Dress.ItemIsDressed("boy_beards_001"));
            Assert.Equal(1, groom.GetComponent<CharacterBindInfo>().GameRoleDB.MakeUpData.GetItemData(GameMakeupCategory.Beard).index);
            // The saved data is checked as text: the Beard category's integer value followed by
            // index 1.
            Assert.Contains("\"category\":" + (int)GameMakeupCategory.Beard + ",\"index\":1", DressHost.Saved());
            // Target 0 is "Beard", so a beard pick ticks it.
            Assert.True(mission.TaskItemsList[0].TaskTargetItems[0].Complete);
            Assert.NotNull(groom.Body.GetBone(CocoRoleBoneID.Head).Find("particle_lip"));

            // Beard_0 is the clear item: it takes off the beard put on above.
            Tap(FindNamed<MakeupItemButton>("Beard_0"));
            Assert.False(groom.Dress.ItemIsDressed("boy_beards_001"));
            // An IAP item opens the store popup instead of dressing, so the beard category stays
            // empty.
            Tap(FindNamed<MakeupItemButton>("Beard_2")); // IAP: the store opens
            Assert.True(CocoMainController.isPopupShowing);
            Assert.Empty(groom.Dress.GetDressIdsByCategory("beards"));
            Tap(FindNamed<MakeupItemButton>("Beard_3"));
            Assert.True(groom.Dress.ItemIsDressed("boy_beards_003"));

            Tap(FindNamed<MakeupCategoryButton>("HairBoy"));
            Tap(FindNamed<GameDressupItemButton>("boy_hair_003_001"));
            Assert.True(groom.Dress.ItemIsDressed("boy_hair_003_001"));
            Assert.True(mission.TaskItemsList[0].TaskTargetItems[1].Complete);

            // The extra five seconds let the switch to the bride finish before her categories are
            // read.
            Tap(FindNamed<CocoUINormalButton>("girl"), 5f);
            Assert.Same(GameHost.Get<GameCoupleControl>().Girl, GameHost.Get<CocoRoleControl>().CurRole);
            Assert.Equal(new[] { "Eyecolor", "Eyelash", "Hair", "Lipstick" }, Names<MakeupCategoryButton>());
            Tap(FindNamed<MakeupCategoryButton>("Lipstick"));
            // The bride's Lipstick_1 has no item button while its category is locked.
            Assert.DoesNotContain("Lipstick_1", Names<MakeupItemButton>());

            Tap(FindNamed<GameUIScaleButton>("dressupClose"));
            Assert.True(mission.TaskItemsList[0].TaskCompleteState);
            Assert.Equal(CocoSceneID.DressUp, GameHost.Get<GameGlobalData>().CurSceneID);
            Assert.False(groom.Dress.ItemIsDressed("spa_bathrobe_boy"));

            // Restart reuses the same data folder with a new seed, so only saved data carries the
            // beard across.
            GameHost.Restart();
            GameCoupleControl couple = GameHost.Get<GameCoupleControl>();
            couple.GetOrCreateCouple(TodayMission(), false);
            Assert.True(couple.Boy.Dress.ItemIsDressed("boy_beards_003"));
        }

        // Saved makeup is put on when a role is built: lipstick on the head's layer texture.
        [Fact]
        public void SavedLipstick_AppliedWhenRoleBuilt()
        {
            GameHost.Boot();
            GameRoleDB db = GameRoleDB.CreateRoleDB(GameRoleID.Girl);
            db.MakeUpData.SetItemData(new MakeupRoleItemData { category = GameMakeupCategory.Lipstick, index = 3 });
            // Both entries share the Lipstick category, so the second replaces the first: one
            // entry remains, with index 4.
            db.MakeUpData.SetItemData(new MakeupRoleItemData { category = GameMakeupCategory.Lipstick, index = 4 });
            Assert.Single(db.MakeUpData.MakeupDataList);
            CocoRoleEntity girl = GameHost.Get<GameCoupleControl>().CreateRoleEntity(db, null, true);
            // Index 4 from the saved data shows as the texture "lipstick_004" on the head's first
            // layer slot.
            Assert.Equal("lipstick_004", girl.Body.GetRenderer(CocoRoleRendererID.Head).material.GetTexture("_LayerTex1").name);
        }

        // J30: a hair colour's paint data tints the hair material; colour 1 is untinted.
        [Fact]
        public void J30_HairColour_TintsMaterial()
        {
            GameHost.Boot();
            GameObject hair = new GameObject("hair");
            MeshRenderer renderer = hair.AddComponent<MeshRenderer>();
            renderer.material = new Material(Shader.Find("hair"));

            // Paint data 5 replaces the hue. The next lines check that its hue, divided by 359 and
            // taken at full saturation and value, becomes _Hue, and that the z of lightFix becomes
            // _LightAdd.
            HairPaintingData tint = HairColorData.Instance.GetPaintData(5);
            Assert.True(tint.replaceHue);
            HairColorData.Instance.SetHairMaterial(renderer, tint);
            Assert.Equal(Color.HSVToRGB(tint.hue / 359, 1, 1), renderer.material.GetColor("_Hue"));
            Assert.Equal(tint.lightFix.z, renderer.material.GetFloat("_LightAdd"));

            Assert.False(HairColorData.Instance.GetPaintData(1).replaceHue);
            // Index 0 has no paint data at all, while index 1 exists but leaves the hue alone.
            Assert.Null(HairColorData.Instance.GetPaintData(0));
        }
    }
}
