/*
 * Loads a JSON list of animation entries from a Unity text resource, parses it with LitJson and
 * indexes it by Key, so entries can be fetched by name or picked at random. Init runs LoadConfig,
 * which fills both the list and the dictionary that the getters later read. When two entries share
 * a Key, the first one is kept and later ones are only logged.
 */
using System;
using System.Collections.Generic;
using LitJson;
using TabTale;
using UnityEngine;

public class AnimationConfigMap : Singleton<AnimationConfigMap>
{
    private List<CCAnimationData> _animationConfig;
    private Dictionary<string,CCAnimationData> _animationDictionary;
    public override void Init()
    {
        LoadConfig();
    }

    private void LoadConfig()
    {
        string url = "Config/animConfig";
        TextAsset textAssets = Resources.Load<TextAsset>(url);
        // If the resource is absent, both collections stay null.
        if (textAssets == null)
        {
            return;
        }

        _animationConfig = JsonMapper.ToObject<List<CCAnimationData>>(textAssets.text);
        _animationDictionary = new Dictionary<string, CCAnimationData>();
        foreach (CCAnimationData data in _animationConfig)
        {
            Debug.LogError(data.Key);
            if (_animationDictionary.ContainsKey(data.Key))
            {
                Debug.LogErrorFormat("-----------{0}  have exist------------", data.Key);
            }
            else
            {
                _animationDictionary.Add(data.Key, data);
            }
        }
    }

    public CCAnimationData GetCCAnimationData(string key)
    {
        foreach (string MyKey in _animationDictionary.Keys)
        {
            if (MyKey.Contains("end"))
            {
                Debug.LogError(MyKey);
            }
        }

        Debug.LogError(key);
        // A key that is not present gives null rather than an exception.
        if (_animationDictionary.ContainsKey(key))
        {
            return _animationDictionary[key];
        }

        return null;
    }

    public CCAnimationData GetRandomCCAnimationData()
    {
        // Draws from the parsed list, not the dictionary, so entries skipped as duplicate keys can
        // still be returned here.
        return _animationConfig.GetRandomItem();
    }
}
