using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The choices of each body category: skin colours as Color32 lists, the other categories as
/// lists of blend-shape indices.
/// </summary>
public class HomeData
{
    private readonly Dictionary<HomeCategory, object> _data = new Dictionary<HomeCategory, object>();

    public HomeData()
    {
        _data[HomeCategory.SkinColor] = new List<Color32>
        {
            new Color32(255, 224, 205, 255), new Color32(241, 194, 167, 255), new Color32(198, 145, 110, 255), new Color32(141, 94, 66, 255),
        };
        _data[HomeCategory.SkinColor_Boy] = new List<Color32>
        {
            new Color32(247, 212, 190, 255), new Color32(224, 176, 146, 255), new Color32(176, 124, 92, 255), new Color32(120, 80, 56, 255),
        };
        foreach (HomeCategory category in new[] { HomeCategory.Head, HomeCategory.EyeSize, HomeCategory.FaceSize, HomeCategory.NoseSize, HomeCategory.MouthSize, HomeCategory.HairStyle })
        {
            _data[category] = new List<int> { 0, 1, 2, 3 };
        }
    }

    public object GetData(HomeCategory category)
    {
        object list;
        return _data.TryGetValue(category, out list) ? list : null;
    }
}

/// <summary>Draws a body setup for a new role: one random choice in each asked category.</summary>
public class HomeServer : Singleton<HomeServer>
{
    public List<GameCharacterHomeData> RandomHomeData(List<HomeCategory> categories)
    {
        List<GameCharacterHomeData> homeDatas = new List<GameCharacterHomeData>();
        foreach (HomeCategory category in categories)
        {
            homeDatas.Add(new GameCharacterHomeData(category, category.RandomIndex()));
        }
        return homeDatas;
    }
}

/// <summary>A config read from a downloaded sheet.</summary>
public interface IGoogleDownload
{
    void Init();
}
