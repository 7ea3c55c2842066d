using System;
using System.Linq;
using Game.Dressup;
using Game.Makeup;
using Game.Task;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class MakeupTests : IDisposable
    {
        public void Dispose()
        {
            var ex = EngineLoop.Exceptions.ToList(); EngineLoop.Reset();
            Assert.True(ex.Count == 0, string.Join("\n---\n", ex.Select(e => e.ToString())));
        }

        /// <summary>Enters the makeup scene as the task does and creates it as it is held; runs until the partner's popup is in.</summary>
        private static GameMakeupSceneManager MakeupScene()
        {
            CocoMainController.EnterScene(CocoSceneID.MakeUp);
            GameMakeupPopupView popup = TaskRankHost.Prefab("makeup/MakeupPopup").AddComponent<GameMakeupPopupView>();
            DressHost.Popup(popup, "_categoryScrollGrid");
            MakeupEffectControl effect = TaskRankHost.Child<MakeupEffectControl>(popup.transform, "effect");
            TaskRankHost.Fields<ParticleSystem>(effect, "_makeupEyeParticle", "_makeupLipParticle", "_paintingParticle", "_hairParticle", "_fingerParticle");
            TaskRankHost.Set(popup, "_effectControl", effect);
            DressHost.CategoryFields(TaskRankHost.Prefab("prefabs/Makeup_Category").AddComponent<MakeupCategoryButton>());
            foreach (string item in new[] { "Eyecolor", "EyeLash", "Lipstick", "Beard", "Eyebrow", "Moustache" }) DressHost.MakeupItemPrefab("prefabs/Makeup_Item_" + item);
            DressHost.ItemButtonPrefab("button/dressupItem");

            GameObject root = TaskRankHost.Node("GameMakeupSceneManager");
            root.SetActive(false);
            GameMakeupSceneManager scene = root.AddComponent<GameMakeupSceneManager>();
            MakeupRoleControl roles = TaskRankHost.Child<MakeupRoleControl>(root.transform, "roles");
            TaskRankHost.Objects(roles, "_girlRoot", "_boyRoot");
            MakeupCameraControl camera = TaskRankHost.Node("Main Camera", root.transform).AddComponent<Camera>().gameObject.AddComponent<MakeupCameraControl>();
            TaskRankHost.Objects(camera, "_girlCameraPos", "_boyCameraPos", "_cameraOriginPos");
            TaskRankHost.Get<Transform>(camera, "_boyCameraPos").position = new Vector3(1, 1.5f, 1);
            TaskRankHost.Set(scene, "_makeupRoleControl", roles);
            TaskRankHost.Set(scene, "_makeupCameraControl", camera);
            TaskRankHost.Set(scene, "_mainCamera", camera);
            TaskRankHost.Set(scene, "_uiRoot", TaskRankHost.Node("UIRoot", root.transform));
            root.SetActive(true);
            EngineLoop.RunSeconds(5f);
            return scene;
        }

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
            TaskSystem mission = DressHost.Mission(0, DressHost.Task(TaskType.BeautyArtist_boy, "Beard"), DressHost.Task(TaskType.GroomSaloon, "shoes"));
            mission.TaskItemsList[0].TaskTargetItems.Add(new TaskTargetItem { TargetItem = "HairBoy" });
            MakeupScene();
            CocoRoleEntity groom = GameHost.Get<GameCoupleControl>().Boy;
            Assert.Same(groom, GameHost.Get<CocoRoleControl>().CurRole);
            Assert.True(groom.Dress.ItemIsDressed("spa_bathrobe_boy"));
            Assert.Equal(new Vector3(1, 1.5f, 1), UnityEngine.Object.FindObjectOfType<MakeupCameraControl>().transform.position);
            Assert.Equal(new[] { "Beard", "Eyebrow", "HairBoy", "Moustache" }, Names<MakeupCategoryButton>());

            DressHost.Tap(DressHost.Button<MakeupCategoryButton>("Beard"));
            DressHost.Tap(DressHost.Button<MakeupItemButton>("Beard_1"));
            Assert.True(groom.Dress.ItemIsDressed("boy_beards_001"));
            Assert.Equal(1, groom.GetComponent<CharacterBindInfo>().GameRoleDB.MakeUpData.GetItemData(GameMakeupCategory.Beard).index);
            Assert.Contains("\"category\":" + (int)GameMakeupCategory.Beard + ",\"index\":1", DressHost.Saved());
            Assert.True(mission.TaskItemsList[0].TaskTargetItems[0].Complete);
            Assert.NotNull(groom.Body.GetBone(CocoRoleBoneID.Head).Find("particle_lip"));

            DressHost.Tap(DressHost.Button<MakeupItemButton>("Beard_0"));
            Assert.False(groom.Dress.ItemIsDressed("boy_beards_001"));
            DressHost.Tap(DressHost.Button<MakeupItemButton>("Beard_2")); // IAP: the store opens
            Assert.True(CocoMainController.isPopupShowing);
            Assert.Empty(groom.Dress.GetDressIdsByCategory("beards"));
            DressHost.Tap(DressHost.Button<MakeupItemButton>("Beard_3"));
            Assert.True(groom.Dress.ItemIsDressed("boy_beards_003"));

            DressHost.Tap(DressHost.Button<MakeupCategoryButton>("HairBoy"));
            DressHost.Tap(DressHost.Button<GameDressupItemButton>("boy_hair_003_001"));
            Assert.True(groom.Dress.ItemIsDressed("boy_hair_003_001"));
            Assert.True(mission.TaskItemsList[0].TaskTargetItems[1].Complete);

            DressHost.Tap(DressHost.Button<CocoUINormalButton>("girl"), 5f);
            Assert.Same(GameHost.Get<GameCoupleControl>().Girl, GameHost.Get<CocoRoleControl>().CurRole);
            Assert.Equal(new[] { "Eyecolor", "Eyelash", "Hair", "Lipstick" }, Names<MakeupCategoryButton>());
            DressHost.Tap(DressHost.Button<MakeupCategoryButton>("Lipstick"));
            Assert.DoesNotContain("Lipstick_1", Names<MakeupItemButton>());

            DressHost.Tap(DressHost.Button<GameUIScaleButton>("dressupClose"));
            Assert.True(mission.TaskItemsList[0].TaskCompleteState);
            Assert.Equal(CocoSceneID.DressUp, GameHost.Get<GameGlobalData>().CurSceneID);
            Assert.False(groom.Dress.ItemIsDressed("spa_bathrobe_boy"));

            GameHost.Restart();
            GameCoupleControl couple = GameHost.Get<GameCoupleControl>();
            couple.GetOrCreateCouple(TaskRankHost.TodayMission(), false);
            Assert.True(couple.Boy.Dress.ItemIsDressed("boy_beards_003"));
        }

        // Saved makeup is put on when a role is built: lipstick on the head's layer texture.
        [Fact]
        public void SavedLipstick_AppliedWhenRoleBuilt()
        {
            GameHost.Boot();
            GameRoleDB db = GameRoleDB.CreateRoleDB(GameRoleID.Girl);
            db.MakeUpData.SetItemData(new MakeupRoleItemData { category = GameMakeupCategory.Lipstick, index = 3 });
            db.MakeUpData.SetItemData(new MakeupRoleItemData { category = GameMakeupCategory.Lipstick, index = 4 });
            Assert.Single(db.MakeUpData.MakeupDataList);
            CocoRoleEntity girl = GameHost.Get<GameCoupleControl>().CreateRoleEntity(db, null, true);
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

            HairPaintingData tint = HairColorData.Instance.GetPaintData(5);
            Assert.True(tint.replaceHue);
            HairColorData.Instance.SetHairMaterial(renderer, tint);
            Assert.Equal(Color.HSVToRGB(tint.hue / 359, 1, 1), renderer.material.GetColor("_Hue"));
            Assert.Equal(tint.lightFix.z, renderer.material.GetFloat("_LightAdd"));

            Assert.False(HairColorData.Instance.GetPaintData(1).replaceHue);
            Assert.Null(HairColorData.Instance.GetPaintData(0));
        }
    }
}
