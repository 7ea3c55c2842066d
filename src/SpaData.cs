/*
 * Lazily created singleton that holds spa mini-game state for a girl and a boy character. It
 * tracks which character controller is active, touch targets on the face as fractions of a
 * 512-pixel image, a queue of cucumber slots, and the category lists used to check progress. The
 * constructor fills the pimple, pouch and concealer points. InitCleanserData and InitMaskData must
 * be called before the paint, nozzle and cucumber members are used, since those lists are null
 * until then. Clean drops the instance, so the next access rebuilds it from scratch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpaData
{
    #region _this

    private static SpaData _this;

    private SpaData()
    {
        InitSpaData();
    }

    public static SpaData Instance
    {
        get
        {
            // The first read of Instance builds the object, which also runs InitSpaData.
            if (_this == null)
            {
                _this = new SpaData();
            }
            return _this;
        }
    }

    public void Init()
    {
    }

    public void Clean()
    {
        // Discards the instance together with its controller references, flags and lists. The next
        // Instance read builds a new one.
        _this = null;
    }

    #endregion

    ///获取当前角色脚本;
    public static SpaCharacterControl CharacterControl
    {
        get
        {
            // Picks the controller by CurRoleIsGirl and returns whatever that field holds,
            // including null if it was never assigned.
            if (Instance.CurRoleIsGirl)
            {
                return Instance.m_CharacterControl_girl;
            }
            return Instance.m_CharacterControl_boy;
        }
    }

    public static SpaParticleControl Particle
    {
        get
        {
            return Instance.m_Particle;
        }
    }

    /// <summary>
    /// These controllers are assigned from outside. The static CharacterControl and AllComplete
    /// properties read them through Instance.
    /// </summary>
    public SpaCharacterControl m_CharacterControl_girl;
    public SpaCharacterControl m_CharacterControl_boy;
    public SpaParticleControl m_Particle;
    public bool CurRoleIsGirl;
    public bool isPasteMask;

    public bool HaveSelectRole;
    public bool HaveGuide;

    /// <summary>
    /// The girl uses the PLAYER01 animations and the boy uses the PLAYER02 set below.
    /// </summary>
    public CCAnimationData CA_Spa_CloseEyes = AnimationConfig.CLOSE_EYE_PLAYER01;
    public CCAnimationData CA_Spa_OpenEyes = AnimationConfig.OPEN_EYE_PLAYER01;
    public CCAnimationData CA_Face_Pain = AnimationConfig.FACE_PAIN_PLAYER01;
    public CCAnimationData CA_Face_Perfume = AnimationConfig.FACE_PERFUME_PLAYER01;

    public CCAnimationData CA_Spa_CloseEyes_boy = AnimationConfig.CLOSE_EYE_PLAYER02;
    public CCAnimationData CA_Spa_OpenEyes_boy = AnimationConfig.OPEN_EYE_PLAYER02;
    public CCAnimationData CA_Face_Pain_boy = AnimationConfig.FACE_PAIN_PLAYER02;
    public CCAnimationData CA_Face_Perfume_boy = AnimationConfig.FACE_PERFUME_PLAYER02;

    public bool canDrag = true;

    public List<CCAnimationData> PaintZhenAnimationDatas
    {
        get
        {
            // A new list is built on every read, ordered pain then close-eyes, so changes to the
            // returned list are not kept.
            return new List<CCAnimationData>()
      {
        CA_Face_Pain,
        CA_Spa_CloseEyes
      };
        }
    }

    public List<CCAnimationData> PaintZhenAnimationDatas_boy
    {
        get
        {
            return new List<CCAnimationData>()
      {
        CA_Face_Pain_boy,
        CA_Spa_CloseEyes_boy
      };
        }
    }

    /// <summary>
    /// Filled in InitSpaData as fractions of a 512-pixel face.
    /// </summary>
    private Vector2[] m_PimplePos;
    private Vector2[] m_PimplePos_boy;

    /// <summary>
    /// 用来存放眼袋和痘痘的位置信息
    /// </summary>
    private SpaItemData m_PouchData;

    private SpaItemData m_PouchData_boy;
    private SpaItemData m_ConcealerData;
    private SpaItemData m_ConcealerData_boy;
    /// <summary>
    /// Stays null until InitCleanserData runs. IsCleaserFinished reports done when this list is
    /// empty.
    /// </summary>
    private List<Vector2> PaintPosList;
    private List<Vector2> NozzlePos;
    private List<Vector2> boy_PaintPosList;
    private List<Vector2> boy_NozzlePos;

    /// <summary>
    /// The full five-step set that CompleteAllTask requires for the girl.
    /// </summary>
    public static List<SpaCategory> girl_Category = new List<SpaCategory>
    {
        SpaCategory.Cleanser,
        SpaCategory.Mask,
        SpaCategory.Steam,
        SpaCategory.Concealer,
        SpaCategory.Perfume
    };

    public static List<SpaCategory> boy_Category = new List<SpaCategory>
     {
        SpaCategory.Cleanser_Boy,
        SpaCategory.Pimple,
        SpaCategory.Nosestrip,
        SpaCategory.Pouch,
        SpaCategory.Steam_Boy

    };

    /// <summary>
    /// A shorter three-step set used by GetCategory and GetSpaCategory.
    /// </summary>
    public static List<SpaCategory> SceneGilr_Category = new List<SpaCategory>
    {
        SpaCategory.Cleanser,
        SpaCategory.Mask,
        SpaCategory.Mix
    };

    public static List<SpaCategory> SceneBoy_Category = new List<SpaCategory>
     {
        SpaCategory.Cleanser_Boy,
        SpaCategory.Pimple,
        SpaCategory.Mix_Boy
    };

    private void InitSpaData()
    {
        // Each point is divided by 512, so getPostion(350, 371, 512) gives about (0.684, 0.725).
        m_PimplePos = new Vector2[]
        {
            getPostion(350f,371f,512f),
            getPostion(249f,342f,512f),
            getPostion(270f,183f,512f),
            getPostion(168f,385f,512f),
            getPostion(278f,264f,512f),
            getPostion(156f,205f,512f)
        };

        m_PimplePos_boy = new Vector2[]
        {
            getPostion(291f,396f,512f),
            getPostion(225f,373f,512f),
            getPostion(243f,351f,512f),
            getPostion(163f,317f,512f),
            getPostion(277f,309f,512f),
            getPostion(306f,285f,512f)
        };

        // These two points are written as fractions directly rather than through getPostion.
        m_PouchData = new SpaItemData(new Vector2[]
        {
            new Vector2(0.3468242f, 0.3852028f),
            new Vector2(0.7602941f, 0.3814975f)
        });

        m_PouchData_boy = new SpaItemData(new Vector2[]
        {
            getPostion(153f,319f,512f),
            getPostion(309f,319f,512f)
        });

        m_ConcealerData = new SpaItemData(new Vector2[]
         {
            getPostion(126f,249f,512f),
            getPostion(152f,197f,512f),
            getPostion(350f,250f,512f),
            getPostion(335f,200f,512f)
         });

        m_ConcealerData_boy = new SpaItemData(new Vector2[]
         {
            getPostion(154f,296f,512f),
            getPostion(181f,304f,512f),
            getPostion(279f,304f,512f),
            getPostion(307f,296f,512f)
         });
    }

    /// <summary>
    /// 获取痘痘的位置信息
    /// </summary>
    public Vector2[] PimplePosition(bool pIsGirl)
    {
        // Returns the stored array, so any edit a caller makes persists on the singleton.
        return pIsGirl ? m_PimplePos : m_PimplePos_boy;
    }

    /// <summary>
    /// 获取眼袋的位置信息
    /// </summary>
    public SpaItemData PouchPosition(bool pIsGirl)
    {
        return pIsGirl ? m_PouchData : m_PouchData_boy;
    }

    public SpaItemData ConcealerPosition(bool pIsGirl)
    {
        return pIsGirl ? m_ConcealerData : m_ConcealerData_boy;
    }

    /// <summary>
    /// 获取洁面乳涂抹点数据
    /// </summary>
    public List<Vector2> PaintPositionList(bool pIsGirl)
    {
        return pIsGirl ? PaintPosList : boy_PaintPosList;
    }
    
    /// <summary>
    /// 获取喷雾涂抹点数据
    /// </summary>
    public List<Vector2> NozzlePosition(bool pIsGirl)
    {
        return pIsGirl ? NozzlePos : boy_NozzlePos;
    }

    /// <summary>
    /// 洁面乳
    /// </summary>
    public void InitCleanserData() {
        // The paint and nozzle lists start with the same six points but are separate list objects,
        // so removing a point from one leaves the other intact. Calling this again restores every
        // point.
        PaintPosList = new List<Vector2>
        {
            getPostion(167f,384f,512f),
            getPostion(305f,384f,512f),
            getPostion(237f,306f,512f),
            getPostion(134f,241f,512f),
            getPostion(237f,181f,512f),
            getPostion(330f,247f,512f)
        };
        NozzlePos = new List<Vector2>
        {
            getPostion(167f,384f,512f),
            getPostion(305f,384f,512f),
            getPostion(237f,306f,512f),
            getPostion(134f,241f,512f),
            getPostion(237f,181f,512f),
            getPostion(330f,247f,512f)
        };

        // The boy has nine cleanser points, compared with six for the girl.
        boy_PaintPosList = new List<Vector2>()
        {
            getPostion(129f,290f,512),
            getPostion(153f,385f,512f),
            getPostion(175f,311f,512f),
            getPostion(231f,407f,512f),
            getPostion(232f,364f,512f),
            getPostion(233f,320f,512f),
            getPostion(310f,385f,512f),
            getPostion(288f,312f,512f),
            getPostion(336f,290f,512f)
        };

        boy_NozzlePos = new List<Vector2>()
        {
            getPostion(129f,290f,512),
            getPostion(153f,385f,512f),
            getPostion(175f,311f,512f),
            getPostion(231f,407f,512f),
            getPostion(232f,364f,512f),
            getPostion(233f,320f,512f),
            getPostion(310f,385f,512f),
            getPostion(288f,312f,512f),
            getPostion(336f,290f,512f)
        };
    }

    Vector2 getPostion(float x, float y, float size)
    {
        // Turns pixel coordinates into 0–1 fractions of the image size; for example, 256 of 512
        // gives 0.5.
        return new Vector2(x / size, y / size);
    }


    public bool IsCleaserFinished(bool pIsGirl)
    {
        // Requires InitCleanserData to have run; before that the list is null and reading Count
        // throws.
        return PaintPositionList(pIsGirl).Count == 0;
    }

    /// <summary>
    /// 面部按摩
    /// </summary>
    public List<Vector3> m_CucumberPos;

    public void InitMaskData()
    {
        m_CucumberPos = new List<Vector3>();
        // Both branches add the same two slots, mirrored at x -89 and x 89 with y 88.
        if (!Game.GameGlobalData.IsIphoneX())
        {
            m_CucumberPos.Add(new Vector3(-89f, 88f, 0));
            m_CucumberPos.Add(new Vector3(89f, 88f, 0));
        }
        else
        {
            m_CucumberPos.Add(new Vector3(-89f, 88f, 0));
            m_CucumberPos.Add(new Vector3(89f, 88f, 0));
        }
    }

    public Vector3 GetCucumberPos()
    {
        if (m_CucumberPos == null || m_CucumberPos.Count == 0)
        {
            Debug.LogError(" GetCucumberPos null");
            return Vector3.zero;
        }
        // Slots are handed out in list order and removed. Two calls give the left slot, then the
        // right slot; a third call logs an error and returns Vector3.zero.
        Vector3 mPos = m_CucumberPos[0];
        m_CucumberPos.RemoveAt(0);
        return mPos;
    }

    public Vector3 GetCucumberNearPos(Vector3 pos)
    {
        if (m_CucumberPos == null || m_CucumberPos.Count == 0)
        {
            Debug.LogError(" GetCucumberPos null");
            return Vector3.zero;
        }
        int index = -1;
        // Only a slot closer than 10000 units can be chosen, and on a tie the strict comparison
        // keeps the earlier slot.
        float distance = 10000;
        for (int i = 0, max = m_CucumberPos.Count; i < max; i++)
        {
            // For pos (50, 80, 0), the right slot is about 39.8 away and the left slot about
            // 139.2, so the right slot is taken and removed.
            float dis = (m_CucumberPos[i] - pos).magnitude;
            if (dis < distance)
            {
                distance = dis;
                index = i;
            }
        }

        Vector3 ret = m_CucumberPos[index];
        m_CucumberPos.RemoveAt(index);
        return ret;
    }

    public bool InCucumberState()
    {
        // True once at least one slot has been taken, meaning the count is 1 or 0. Like
        // InCucumberFinished, it needs InitMaskData to have created the list.
        return m_CucumberPos.Count != 2;
    }

    public bool InCucumberFinished()
    {
        return m_CucumberPos.Count == 0;
    }

    public List<SpaCategory> GetCategory(bool isgirl)
    {
        if (isgirl)
        {
            return SceneGilr_Category;
        }
        else
        {
            return SceneBoy_Category;
        }
    }

    /// <summary>
    /// 检测某角色是否环节全部制作完毕
    /// </summary>
    public bool CompleteAllTask(SpaCharacterControl character)
    {
        // Checks the five-step lists, while GetSpaCategory checks the three-step scene lists. So
        // GetSpaCategory can return None while this still returns false.
        List<SpaCategory> category = character.IsGirl ? girl_Category : boy_Category;
        for (int i = 0; i < category.Count; i++)
        {
            if (!character.finishList.Contains(category[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 查找某角色是否有未完成的任务
    /// </summary>
    public SpaCategory GetSpaCategory(SpaCharacterControl character)
    {
        List<SpaCategory> category = character.IsGirl ? SceneGilr_Category : SceneBoy_Category;
        for (int i = 0; i < category.Count; i++)
        {
            if (!character.finishList.Contains(category[i]))
            {
                // Returns the first unfinished step in list order; for example, a girl who has
                // finished only Cleanser gets Mask.
                return category[i];
            }
        }
        return SpaCategory.None;
    }

    /// <summary>
    /// 检测双方任务是否全部完成
    /// </summary>
    public static bool AllComplete()
    {
        // The && operator short-circuits, so the girl is checked only when the boy has completed
        // every step.
        return Instance.CompleteAllTask(Instance.m_CharacterControl_boy) && Instance.CompleteAllTask(Instance.m_CharacterControl_girl);
    }
}
