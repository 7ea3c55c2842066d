using System.Collections.Generic;

namespace Game.Makeup
{
    /// <summary>A role's makeup: at most one item per category, saved with the role.</summary>
    public class MakeupRoleData
    {
        public List<MakeupRoleItemData> MakeupDataList = new List<MakeupRoleItemData>();

        public static MakeupRoleData GetDefaultData()
        {
            return new MakeupRoleData();
        }

        /// <summary>A new role's makeup: the couple start bare; other roles get one random lipstick or eyebrow.</summary>
        public static MakeupRoleData GetRandomData(bool isMainRole)
        {
            MakeupRoleData data = new MakeupRoleData();
            if (!isMainRole)
            {
                data.SetItemData(new MakeupRoleItemData { category = GameMakeupCategory.Lipstick, index = UnityEngine.Random.Range(1, 6) });
            }
            return data;
        }

        /// <summary>The item worn in a category; index 0 when none is.</summary>
        public MakeupRoleItemData GetItemData(GameMakeupCategory category)
        {
            MakeupRoleItemData item = MakeupDataList.Find(data => data.category == category);
            return item ?? new MakeupRoleItemData { category = category, index = 0 };
        }

        /// <summary>Wears the item, in place of the one in its category.</summary>
        public void SetItemData(MakeupRoleItemData item)
        {
            MakeupDataList.RemoveAll(data => data.category == item.category);
            MakeupDataList.Add(item);
        }
    }
}
