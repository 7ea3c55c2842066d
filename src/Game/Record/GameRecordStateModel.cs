/*
 * Keeps saved ints by string key plus the last scene id; every write saves at once, and a missing
 * key reads as 0.
 */
using System.Collections.Generic;
using TabTale;

namespace Game
{
    /// <summary>Saved counters and flags by key (FTUE steps, age gate, scene visits) and the last scene.</summary>
    public class GameRecordStateData : IStateData
    {
        public Dictionary<string, int> Values = new Dictionary<string, int>();
        /// <summary>
        /// Stored as an int and cast back to CocoSceneID, starting as None.
        /// </summary>
        public int CurSceneId = (int)CocoSceneID.None;

        public string GetStateName()
        {
            return "GameRecordState";
        }
    }

    public class GameRecordStateModel : StateModel<GameRecordStateData>
    {
        public bool HasKey(string key)
        {
            return _data.Values.ContainsKey(key);
        }

        public int GetInt(string key)
        {
            int value;
            // A stored 0 and a missing key both return 0; HasKey tells them apart.
            return _data.Values.TryGetValue(key, out value) ? value : 0;
        }

        public void SetData(string key, int value)
        {
            _data.Values[key] = value;
            Save();
        }

        public CocoSceneID CurSceneId
        {
            get { return (CocoSceneID)_data.CurSceneId; }
            set
            {
                _data.CurSceneId = (int)value;
                Save();
            }
        }
    }
}
