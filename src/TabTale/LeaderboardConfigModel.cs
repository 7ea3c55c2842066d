/*
 * Finds a leaderboard id by name among the loaded configs, for the current store. Android counts
 * as "google" and every other platform counts as "ios".
 */
using TabTale;
using System.Linq;
using UnityEngine;

namespace TabTale
{
    public class LeaderboardConfigModel : ConfigModel<LeaderboardConfigData>
    {
        public string GetLeaderboardId(string leaderboardName)
        {
            // An entry whose store is "all" matches on any platform; the first match in config
            // order wins.
            LeaderboardConfigData data = _configs.FirstOrDefault(config => config.name == leaderboardName
            && (config.store == GetStoreType() || config.store == "all")
            );

            return data.leaderboardId;
        }

        private string GetStoreType()
        {
            return Application.platform == RuntimePlatform.Android ? "google" : "ios";
        }
    }
}
