using System.Collections.Generic;
using Game.Makeup;
using Game.Task;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class MakeupTests
    {
        static CocoRoleEntity BuildRole(GameRoleID id, MakeupRoleData makeup)
        {
            GameRoleDB db = GameRoleDB.CreateRoleDB(id);
            db.MakeUpData = makeup;
            return GameHost.Get<GameCoupleControl>().CreateRoleEntity(db, null, true);
        }

        // J29: a makeup pick goes on the face, is kept in the role's makeup data, is put on again when the role
        // is built, and is reported under the makeup task type (MAKEUP_BOY is BeautyArtist_boy) so the target ticks.
        [Fact]
        public void J29_MakeupPick_AppliedSavedReplayedAndReported()
        {
            TaskItem groom = DressupTests.Task(TaskType.BeautyArtist_boy, "Beard");
            DressupTests.BootWithMission(groom);

            MakeupRoleData saved = new MakeupRoleData();
            saved.SetItemData(new MakeupRoleItemData { category = GameMakeupCategory.Lipstick, index = 3 });
            saved.SetItemData(new MakeupRoleItemData { category = GameMakeupCategory.Lipstick, index = 4 });
            Assert.Single(saved.MakeupDataList);

            CocoRoleEntity girl = BuildRole(GameRoleID.Girl, saved);
            Texture lips = girl.Body.GetRenderer(CocoRoleRendererID.Head).material.GetTexture("_LayerTex1");
            Assert.Equal("lipstick_004", lips.name);

            GameHost.Get<UseItemSignal>().Dispatch(TaskType.MAKEUP_BOY, GameMakeupCategory.Beard.ToString());
            Assert.True(groom.TaskTargetItems[0].Complete);
        }

        // The category lists per partner: beard and moustache only for the groom.
        [Fact]
        public void CategoryLists_PerPartner()
        {
            List<GameMakeupCategoryData> girl = new GameMakeupData().GetGirlCategoryList();
            List<GameMakeupCategoryData> boy = new GameMakeupData().GetBoyCategoryList();
            Assert.DoesNotContain(girl, c => c.Category == GameMakeupCategory.Beard);
            Assert.Contains(boy, c => c.Category == GameMakeupCategory.Beard);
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
