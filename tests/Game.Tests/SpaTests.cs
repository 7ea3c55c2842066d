using System.Collections.Generic;
using System.Reflection;
using Game.Task;
using TabTale.Plugins.PSDK;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class SpaTests
    {
        static SpaCharacterControl Partner(bool isGirl)
        {
            SpaCharacterControl control = new GameObject(isGirl ? "girl" : "boy").AddComponent<SpaCharacterControl>();
            typeof(SpaCharacterControl).GetField("isGirl", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(control, isGirl);
            control.finishList = new List<SpaCategory>();
            return control;
        }

        // J31: the Spa scene stays locked while unpaid and opens with the test's own purchase; each finished step
        // is reported to both Spa tasks; leaving with both partners done completes Spa and Spa_boy.
        [Fact]
        public void J31_Spa_LockStepsAndCompletion()
        {
            TaskItem bride = DressupTests.Task(TaskType.Spa, "cleanser");
            TaskItem groom = DressupTests.Task(TaskType.Spa_boy, "pimple");
            DressupTests.BootWithMission(bride, groom);
            GameGlobalData global = GameHost.Get<GameGlobalData>();
            Assert.True(global.IsSceneLock(CocoSceneID.Spa));
            GameHost.Get<CocoStoreControl>().Buy(CocoStoreID.Spa);
            Assert.True(global.IsSceneLock(CocoSceneID.Spa));
            PSDKMgr.Instance.GetBillingService().ApprovePurchases = true;
            GameHost.Get<CocoStoreControl>().Buy(CocoStoreID.Spa);
            Assert.False(global.IsSceneLock(CocoSceneID.Spa));

            new GameObject("SpaSceneModule").AddComponent<SpaSceneModule>().StartModule();
            SpaSceneManager scene = new GameObject("SpaSceneManager").AddComponent<SpaSceneManager>();
            SpaCharacterControl girl = Partner(true), boy = Partner(false);
            SpaData.Instance.m_CharacterControl_girl = girl;
            SpaData.Instance.m_CharacterControl_boy = boy;

            GameHost.Get<SpaNextSignal>().Dispatch(SpaCategory.Cleanser);
            Assert.True(bride.TaskTargetItems[0].Complete);
            Assert.False(groom.TaskTargetItems[0].Complete);

            girl.finishList.AddRange(SpaData.girl_Category);
            Assert.False(SpaData.AllComplete());
            boy.finishList.AddRange(SpaData.boy_Category);
            Assert.True(SpaData.AllComplete());
            scene.LeaveScene();
            Assert.True(bride.TaskCompleteState);
            Assert.True(groom.TaskCompleteState);
        }

        // The step order per partner, and a face step holds until every one of its points is hit.
        [Fact]
        public void StepOrder_PerPartner_AndPointsHold()
        {
            SpaCharacterControl girl = Partner(true), boy = Partner(false);
            Assert.Equal(SpaCategory.Cleanser, SpaData.Instance.GetSpaCategory(girl));
            Assert.Equal(SpaCategory.Cleanser_Boy, SpaData.Instance.GetSpaCategory(boy));
            girl.finishList.Add(SpaCategory.Cleanser);
            boy.finishList.Add(SpaCategory.Cleanser_Boy);
            Assert.Equal(SpaCategory.Mask, SpaData.Instance.GetSpaCategory(girl));
            Assert.Equal(SpaCategory.Pimple, SpaData.Instance.GetSpaCategory(boy));

            SpaData.Instance.InitCleanserData();
            List<Vector2> points = SpaData.Instance.PaintPositionList(true);
            while (points.Count > 1) points.RemoveAt(0);
            Assert.False(SpaData.Instance.IsCleaserFinished(true));
            points.RemoveAt(0);
            Assert.True(SpaData.Instance.IsCleaserFinished(true));
        }
    }
}
