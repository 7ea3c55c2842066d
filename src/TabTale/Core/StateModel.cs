using System;
using System.IO;
using LitJson;
using UnityEngine;

namespace TabTale
{
    /// <summary>The saved data of a state model, stored under its state name.</summary>
    public interface IStateData
    {
        string GetStateName();
    }

    /// <summary>Config data, read as it is given.</summary>
    public interface IConfigData
    {
    }

    /// <summary>
    /// Keeps one T: Init loads it from the JSON file named by its state name under
    /// persistentDataPath, or creates it; Save writes it back.
    /// </summary>
    public class StateModel<T> where T : class, IStateData, new()
    {
        protected T _data;

        public static string StatePath(string stateName)
        {
            return Path.Combine(Application.persistentDataPath, stateName + ".json");
        }

        [PostConstruct]
        public virtual void Init()
        {
            if (_data != null) return;
            _data = new T();
            string path = StatePath(_data.GetStateName());
            if (!File.Exists(path)) return;
            try
            {
                _data = JsonIgnoreMapper.ToObject<T>(File.ReadAllText(path)) ?? new T();
            }
            catch (Exception e)
            {
                Debug.LogError("StateModel: can't read " + path + ": " + e.Message);
                _data = new T();
            }
        }

        protected bool Save()
        {
            string path = StatePath(_data.GetStateName());
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonIgnoreMapper.ToJson(_data));
            return true;
        }
    }

    /// <summary>Holds config data of type T.</summary>
    public class ConfigModel<T> where T : class, IConfigData
    {
        protected System.Collections.Generic.List<T> _configs = new System.Collections.Generic.List<T>();
    }
}
