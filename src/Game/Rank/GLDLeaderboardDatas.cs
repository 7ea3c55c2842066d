/*
 * Plain data for the leaderboard: a state object holds the main role's nickname and a list of role
 * rank entries. Each entry adds a ranking, a score and a level to the role id it inherits.
 */
using System.Collections.Generic;

namespace Game.Rank
{
    //-----------------------分割线-------------------------
    public class GLDLeaderboardStateData
    {
        public string MainRoleNickName = string.Empty;
        public System.Collections.Generic.List<GLDLeaderboardRoleRankData> RankDatas = new System.Collections.Generic.List<GLDLeaderboardRoleRankData>();
        
        
        public override string ToString()
        {
            // The text starts with a newline, and every entry ends with one, so each entry prints
            // on its own line under the label.
            string items = "\n";
            foreach (GLDLeaderboardRoleRankData _gldLeaderboardRoleRankData in RankDatas)
            {
                items = items + _gldLeaderboardRoleRankData + "\n";
            }
            return string.Format("MainRoleNickName: {0}, RankDatas: {1}", MainRoleNickName,
                                 items);
        }

    }

    //-----------------------分割线-------------------------
    public class GLDLeaderboardRoleRankData : GLDLeaderboardBaseData
    {
        public int Ranking;
        /// <summary>
        /// This is the score used for ordering. The rank manager adds to it, caps it at 3000 and
        /// sorts entries by it, highest first.
        /// </summary>
        public int InitScore;
        public int Level;

        public override string ToString()
        {
            return string.Format("Likes: {0}, Ranking: {1}, LastRanking: {2}", InitScore, Ranking,
                                 Level);
        }
    }


    //-----------------------分割线-------------------------
    public abstract class GLDLeaderboardBaseData
    {
        public string RoleId;
    }
}
