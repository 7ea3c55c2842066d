using System.Linq;

namespace TabTale
{
    /// <summary>One in-app product: the game's item id and the store's product id that sells it.</summary>
    public class IAPConfigData : IConfigData
    {
        public string itemId;
        public string iapId;
    }

    /// <summary>The in-app products by item.</summary>
    public class IAPConfigModel : ConfigModel<IAPConfigData>
    {
        /// <summary>The store product that sells the item, or null when none does.</summary>
        public string GetIAPId(string itemId)
        {
            IAPConfigData data = _configs.FirstOrDefault(config => config.itemId == itemId);
            return data == null ? null : data.iapId;
        }
    }

    /// <summary>A leaderboard by name, with its id for one store ("google", "ios" or "all").</summary>
    public class LeaderboardConfigData : IConfigData
    {
        public string name;
        public string store;
        public string leaderboardId;
    }

    /// <summary>An achievement by name, with its id for one store ("google", "ios" or "all").</summary>
    public class AchievementsConfigData : IConfigData
    {
        public string name;
        public string store;
        public string achievementId;
    }
}
