using System.Collections.Generic;
using System.Reflection;
using Game.Common;
using Game.Dressup;
using Game.Task;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;
using LabelState = ZenmeNia.CocoLockableStateControl.LabelState;

namespace Game.Tests
{
    public class DressupTests
    {
        /// <summary>Boots, selects a mission holding the given tasks and starts the dress-up scene module.</summary>
        internal static TaskSystem BootWithMission(params TaskItem[] tasks)
        {
            PSDKMgr.Reset();
            GameHost.Boot();
            TaskSystem mission = new TaskSystem { CustomerKey = "test", TaskItemsList = new List<TaskItem>(tasks) };
            GameHost.Get<TaskRecordModel>().CurSelectTask = mission;
            return mission;
        }

        internal static TaskItem Task(TaskType type, string target)
        {
            TaskItem item = new TaskItem(type);
            item.TaskTargetItems.Add(new TaskTargetItem { TargetItem = target });
            return item;
        }

        static T StartModule<T>() where T : CocoModuleBase
        {
            T module = new GameObject(typeof(T).Name).AddComponent<T>();
            module.StartModule();
            return module;
        }

        static GameButtonStateControl LockButton(CocoLockableItemData data, ICocoLockStateModel model)
        {
            GameObject go = new GameObject(data.itemId);
            GameButtonStateControl control = go.AddComponent<GameButtonStateControl>();
            GameObject level = new GameObject("level");
            level.transform.SetParent(go.transform, false);
            level.AddComponent<Text>();
            typeof(CocoLockableStateControl).GetField("m_LevelLabel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(control, level);
            control.InitState(data, model);
            return control;
        }

        // J26: an item used on the bride (and on the bridesmaid, whose tasks are Bridesmaids) ticks the task's category target and is saved.
        [Fact]
        public void J26_ItemUse_TicksMainAndSecondaryTargets()
        {
            TaskItem bride = Task(TaskType.BridalSaloon, "dress");
            TaskItem maid = Task(TaskType.Bridesmaids, "shoes");
            BootWithMission(bride, maid);
            StartModule<GameDressUpSceneModule>();
            DressupTools tools = GameHost.Get<DressupTools>();

            tools.UseItem(RoleGender.Female, false, "veil");
            Assert.False(bride.TaskTargetItems[0].Complete);
            tools.UseItem(RoleGender.Female, false, "dress");
            tools.UseItem(true, true, "shoes");

            Assert.True(bride.TaskTargetItems[0].Complete);
            Assert.True(maid.TaskTargetItems[0].Complete);
            Assert.NotNull(GameHost.Get<GroupItemStateModel>());
        }

        // J27: free, IAP, RV and level locks give their labels; an IAP item opens only with the test's own purchase,
        // an RV item shows "get free" only when the ad stand-in has a video; temp unlocks last for the visit.
        [Fact]
        public void J27_LockLabels_FollowPurchaseAdsAndDay()
        {
            BootWithMission();
            GroupItemStateModel group = new GroupItemStateModel();

            Assert.Equal(LabelState.Get, LockButton(new CocoLockableItemData { itemId = "free", lockType = CocoLockType.Non }, group).CurLabelState);

            GameButtonStateControl iap = LockButton(new CocoLockableItemData { itemId = "iap", lockType = CocoLockType.IAP, storeProductId = CocoStoreID.OnceItemPack }, group);
            Assert.Equal(LabelState.Lock, iap.CurLabelState);
            GameHost.Get<CocoStoreControl>().Buy(CocoStoreID.OnceItemPack);
            iap.UpdateState();
            Assert.Equal(LabelState.Lock, iap.CurLabelState);
            PSDKMgr.Instance.GetBillingService().ApprovePurchases = true;
            GameHost.Get<CocoStoreControl>().Buy(CocoStoreID.OnceItemPack);
            iap.UpdateState();
            Assert.Equal(LabelState.Get, iap.CurLabelState);

            GameButtonStateControl rv = LockButton(new CocoLockableItemData { itemId = "rv", lockType = CocoLockType.RV, storeProductId = CocoStoreID.FixPack }, group);
            Assert.Equal(LabelState.Lock, rv.CurLabelState);
            PSDKMgr.Instance.GetRewardedAdsService().AdAvailable = true;
            rv.UpdateState();
            Assert.Equal(LabelState.GetFree, rv.CurLabelState);
            group.TempUnlockItem("rv");
            rv.UpdateState();
            Assert.Equal(LabelState.None, rv.CurLabelState);
            group.ClearTempUnlockFlags();
            Assert.False(group.IsItemPurchased("rv"));

            GameButtonStateControl level = LockButton(new CocoLockableItemData { itemId = "day", lockType = CocoLockType.Level, level = 13 }, group);
            Assert.Equal(LabelState.Level, level.CurLabelState);
            Assert.Equal("Day.13", level.LevelLabel.GetComponentInChildren<Text>(true).text);
            Assert.False(CocoDebugSettingsData.Instance.IsSkipRVPopupEnabled);
        }

        // The lock table: one digit per item order; out of range is free.
        [Fact]
        public void LockTable_ReadsOneDigitPerOrder()
        {
            Assert.Equal(CocoLockType.Non, DressupItemLockTypeTool.GetItemLockType(TaskType.BridalSaloon, "dress", 0));
            Assert.Equal(CocoLockType.IAP, DressupItemLockTypeTool.GetItemLockType(TaskType.GroomSaloon, "tie", 1));
            Assert.Equal(CocoLockType.Non, DressupItemLockTypeTool.GetItemLockType(TaskType.GroomSaloon, "tie", 48));
            Assert.Equal(CocoLockType.IAP, DressupItemLockTypeTool.GetMakeupItemLockType(3));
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

            List<CocoRoleEntity> roles = couple.GetOrCreateCouple(mission, true);
            Assert.Equal(2, roles.Count);
            CharacterBindInfo bind = roles[0].GetComponent<CharacterBindInfo>();
            Assert.Same(girlDb, bind.GameRoleDB);
            Assert.Same(roles[0], couple.Girl);
            Assert.True(roles[0].Dress.ItemIsDressed("bride_dress_002_01"));
            Assert.True(roles[0].Dress.ItemIsDressed("bride_hair_001_001"));

            Assert.Same(roles, couple.GetOrCreateCouple(mission, false));
            Assert.False(bind.UseBasicDress);
            Assert.True(roles[0].Dress.ItemIsDressed("bride_dress_001_01"));
            Assert.False(roles[0].Dress.ItemIsDressed("bride_dress_002_01"));
        }
    }
}
