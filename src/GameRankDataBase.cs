/*
 * Base for config readers: LoadData reads a text asset from Resources and parses its JSON into the
 * requested type.
 */
using ZenmeNia;
using LitJson;
using UnityEngine;

/// <summary>
/// 通过json配置表的形式读取配置
/// </summary>
public abstract class GameRankDataBase
{
    
    /// <summary>
    /// 使用Json的形式读取配置表
    /// </summary>
    /// <param name="assetPath">加载路径,找不到对应的资源,返回为默认值</param>
    public T LoadData<T>(string assetPath)
    {
        TextAsset asset = Resources.Load<TextAsset>(assetPath);
        return asset == null ? default(T) : JsonMapper.ToObject<T>(asset.text);
    }
}
