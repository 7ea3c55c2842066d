/*
 * Holds the camera clip names for the dance and per-clip timing ranges. The close-up set depends
 * on step type and dancer index. The six wide clips are picked through a random id generator sized
 * to their count, the two close-ups by a plain uniform pick. GetRandomTime picks one of a clip's
 * three ranges and returns a value inside it divided by 750.
 */
using System.Collections.Generic;
using ZenmeNia;
using Game.Wedding;
using TabTale;

public class WeddingCameraConfigData
{
    WeddingStepType m_Type;

    string[] m_AnimationArray;

    string[] m_CloseAnimation;

    CocoRandomIdGenerator m_Random;

    /// <summary>
    /// Keys 0..5 match the six entries of m_AnimationArray, so every index GetRandomTime clamps
    /// into has an entry.
    /// </summary>
    Dictionary<int, List<Pair<int, int>>> m_CameraClipInfo;

    public WeddingCameraConfigData(WeddingStepType type, int index = 0)
    {
        m_Type = type;

        m_AnimationArray = new string[]
        {
            "camera/cam@dance_c_part01",
            "camera/cam@dance_c_part02",
            "camera/cam@dance_c_part03",
            "camera/cam@dance_c_part04",
            "camera/cam@dance_c_part05",
            "camera/cam@dance_c_part06"
        };

        // Only Modern with dancer index 1 gets the ss close-ups; every other combination,
        // including the default index 0, uses the s set.
        if (type == WeddingStepType.Modern && index == 1)
        {
            m_CloseAnimation = new string[]
            {
                "camera/cam@dance_c_part01_ss01",
                "camera/cam@dance_c_part01_ss02"
            };
        }
        else
        {
            m_CloseAnimation = new string[]
            {
                "camera/cam@dance_c_part01_s01",
                "camera/cam@dance_c_part01_s02"
            };
        }

        m_Random = new CocoRandomIdGenerator(m_AnimationArray.Length);

        m_CameraClipInfo = new Dictionary<int, List<Pair<int, int>>>();

        m_CameraClipInfo.Add(0, new List<Pair<int, int>> {
            new Pair<int, int>(100, 180),
            new Pair<int, int>(350, 500),
            new Pair<int, int>(560, 580),
        });
        m_CameraClipInfo.Add(1, new List<Pair<int, int>> {
            new Pair<int, int>(80, 120),
            new Pair<int, int>(200, 250),
            new Pair<int, int>(550, 650),
        });
        m_CameraClipInfo.Add(2, new List<Pair<int, int>> {
            new Pair<int, int>(100, 150),
            new Pair<int, int>(350, 365),
            new Pair<int, int>(600, 660),
        });
        m_CameraClipInfo.Add(3, new List<Pair<int, int>> {
            new Pair<int, int>(150, 180),
            new Pair<int, int>(600, 650),
            new Pair<int, int>(330, 350),
        });
        m_CameraClipInfo.Add(4, new List<Pair<int, int>> {
            new Pair<int, int>(100, 150),
            new Pair<int, int>(220, 232),
            new Pair<int, int>(400, 450),
        });
        m_CameraClipInfo.Add(5, new List<Pair<int, int>> {
            new Pair<int, int>(30, 100),
            new Pair<int, int>(250, 285),
            new Pair<int, int>(510, 700),
        });
    }

    public int RandomIndex
    {
        get
        {
            return m_Random.RandomId;
        }
    }

    public string GetAnimationName(int index)
    {
        // Out-of-range indices fall back to the first clip rather than throwing; for example, 6 or
        // -1 returns part01.
        if (index < 0 || index >= m_AnimationArray.Length)
            index = 0;
        return m_AnimationArray[index];
    }

    public string GetRandomCloseAnimationName()
    {
        // Integer Random.Range excludes the upper bound, so this yields index 0 or 1.
        return m_CloseAnimation[UnityEngine.Random.Range(0, m_CloseAnimation.Length)];
    }

    public float GetRandomTime(int index)
    {
        if (index < 0 || index >= m_AnimationArray.Length)
            index = 0;

        var pair = m_CameraClipInfo[index].GetRandomItem();

        // Example: for index 1, if the pair (200, 250) is chosen, the int lands in 200..249 and
        // dividing by 750 gives about 0.267 to 0.332.
        return UnityEngine.Random.Range(pair.First, pair.Second) / 750f;
    }
}
