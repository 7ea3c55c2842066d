/*
 * Supplies one shared list of player names, built on the first request and handed back unchanged
 * on later ones.
 */
using System.Collections.Generic;

namespace Game.Rank
{
    public class RankData
    {
        /// <summary>
        /// Static, so every caller shares this single list for the life of the process.
        /// </summary>
        private static List<string> _playerNameList = new List<string>();
        
        public RankData()
        {
        }
        
        /// <summary>
        /// Returns the cached list when it already has entries; otherwise it builds a new list of
        /// 50 names and caches it. The caller receives the cached instance itself, so adding or
        /// removing names changes what every later call sees. A list that a caller empties is
        /// rebuilt on the next call.
        /// </summary>
        public static List<string> GetPlayerNameList()
        {
            if (_playerNameList.Count > 0) {
                return _playerNameList;
            }
            _playerNameList = new List<string>() { "Emma"
                    , "Olivia"
                    , "Ava"
                    , "Isabella"
                    , "Sophia"
                    , "Mia"
                    , "Charlotte"
                    , "Amelia"
                    , "Evelyn"
                    , "Abigail"
                    , "Harper"
                    , "Emily"
                    , "Elizabeth"
                    , "Avery"
                    , "Sofia"
                    , "Ella"
                    , "Madison"
                    , "Scarlett"
                    , "Victoria"
                    , "Aria"
                    , "Grace"
                    , "Chloe"
                    , "Camila"
                    , "Penelope"
                    , "Riley"
                    , "Layla"
                    , "Lillian"
                    , "Nora"
                    , "Zoey"
                    , "Mila"
                    , "Aubrey"
                    , "Hannah"
                    , "Lily"
                    , "Addison"
                    , "Eleanor"
                    , "Natalie"
                    , "Luna"
                    , "Savannah"
                    , "Brooklyn"
                    , "Leah"
                    , "Zoe"
                    , "Stella"
                    , "Hazel"
                    , "Ellie"
                    , "Paisley"
                    , "Audrey"
                    , "Mia"
                    , "Charlotte"
                    , "Amelia"
                    , "Evelyn" };
            return _playerNameList;
        }
    }
}
