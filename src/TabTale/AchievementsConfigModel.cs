/*
 * Finds an achievement id by name among the loaded configs, for the current store. Android counts
 * as "google" and every other platform counts as "ios".
 */
using TabTale;
using System.Linq;
using UnityEngine;

namespace TabTale
{
    public class AchievementsConfigModel : ConfigModel<AchievementsConfigData>
    {
        public string GetAchievementId(string achievementName)
        {
            // An entry whose store is "all" matches on any platform; the first match in config
            // order wins.
            AchievementsConfigData data = _configs.FirstOrDefault(config => config.name == achievementName
            && (config.store == GetStoreType() || config.store == "all")
            );

            return data.achievementId;
        }

        private string GetStoreType()
        {
            return Application.platform == RuntimePlatform.Android ? "google" : "ios";
        }
    }
}
