/*
 * Holds fixed cake-design tables: per-configuration option lists for each category, a lookup from
 * a shape index to the variant used on each of three tiers, and rules for which categories and
 * items a given index offers. GetItemList is the main query and combines GetShapeList and
 * GetCategoryList. GetShapeArray is static, and WeddingCakeControl uses it to choose the mesh of
 * each tier. Every method builds and returns a new collection on each call.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Cake;

public class CakeConfigData 
{
    /// <summary>
    /// Three tables filled in the constructor, one per configuration, each mapping a category to
    /// option numbers; Color lists 1 through 8 in all three.
    /// </summary>
    private Dictionary<CakeCategory, List<int>> m_ConfigData_01;
    private Dictionary<CakeCategory, List<int>> m_ConfigData_02;
    private Dictionary<CakeCategory, List<int>> m_ConfigData_03;

    public CakeConfigData()
    {
        #region m_ConfigData_01
        m_ConfigData_01 = new Dictionary<CakeCategory, List<int>>
        {
            { CakeCategory.Shape,           new List<int> { 1, 2, 3, 4 } },
            { CakeCategory.Decoration_2D,   new List<int> { 1, 3, 4 } },
            { CakeCategory.Decoration_3D,   new List<int> { 1, 2, 4 } },
            { CakeCategory.Ribbon,          new List<int> { 1, 2, 3, 4 } },
            { CakeCategory.Top,             new List<int> { 1, 2, 7, 8 } },
            { CakeCategory.Color,           new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 } },
        };
        #endregion

        #region m_ConfigData_02
        m_ConfigData_02 = new Dictionary<CakeCategory, List<int>>
        {
            { CakeCategory.Shape,           new List<int> { 1, 2, 5, 6 } },
            { CakeCategory.Decoration_2D,   new List<int> { 1, 5, 6 } },
            { CakeCategory.Decoration_3D,   new List<int> { 1, 4, 5, 6 } },
            { CakeCategory.Ribbon,          new List<int> { 1, 4, 5, 6 } },
            { CakeCategory.Top,             new List<int> { 2, 3, 5, 8 } },
            { CakeCategory.Color,           new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 } },
        };
        #endregion

        #region m_ConfigData_03
        m_ConfigData_03 = new Dictionary<CakeCategory, List<int>>
        {
            { CakeCategory.Shape,           new List<int> { 3, 6, 7, 8 } },
            { CakeCategory.Decoration_2D,   new List<int> { 2, 6, 7, 8 } },
            { CakeCategory.Decoration_3D,   new List<int> { 2, 6, 7, 8 } },
            { CakeCategory.Ribbon,          new List<int> { 2, 6, 7, 8 } },
            { CakeCategory.Top,             new List<int> { 1, 3, 4, 6 } },
            { CakeCategory.Color,           new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 } },
        };
        #endregion
    }

    #region Public
    /// <summary>
    /// Maps a shape index to three numbers, where element k is the variant for tier k+1. For
    /// example, 6 gives {1, 3, 1}, so tiers one and three use variant 1 and tier two uses variant
    /// 3. Indices 1–4 repeat one variant on every tier, and any index outside 1–8 falls back to {1,
    /// 1, 1}.
    /// </summary>
    public static int[] GetShapeArray(int index)
    {
        switch (index)
        {
            case 1:
                return new int[] { 1, 1, 1 };
            case 2:
                return new int[] { 2, 2, 2 };
            case 3:
                return new int[] { 3, 3, 3 };
            case 4:
                return new int[] { 4, 4, 4 };
            case 5:
                return new int[] { 1, 4, 4 };
            case 6:
                return new int[] { 1, 3, 1 };
            case 7:
                return new int[] { 1, 1, 4 };
            case 8:
                return new int[] { 2, 1, 4 };
            default:
                return new int[] { 1, 1, 1 };
        }
    }

    /// <summary>
    /// Shape is answered by GetShapeList. Any other category gets the full range 1–8 if the
    /// category list for dataIndex includes it, or the single entry 0 if it does not. For example,
    /// Ribbon with dataIndex 2 yields 1–8, while Ribbon with dataIndex 3 yields {0}.
    /// </summary>
    public List<int> GetItemList(int dataIndex, CakeCategory category)
    {
        if (category == CakeCategory.Shape)
        {
            return GetShapeList(dataIndex);
        }

        // dataIndex is passed as the shop index here, so one number selects both the shape list
        // and the category list.
        List<CakeCategory> categoryList = GetCategoryList(dataIndex);
        if (categoryList.Contains(category))
        {
            return new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 };
        }
        else
        {
            return new List<int> { 0 };
        }
    }

    /// <summary>
    /// Index 2 allows only shape 1 and index 3 only shape 2; index 1 and every other value,
    /// including 0 or negatives, allow all eight.
    /// </summary>
    public List<int> GetShapeList(int dataIndex)
    {
        switch (dataIndex)
        {
            case 2:
                return new List<int> { 1 };
            case 3:
                return new List<int> { 2 };
            case 1:
            default:
                return new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 };
        }
    }

    /// <summary>
    /// Each of the three lists holds Color, Decoration_2D and Top. Index 3 adds Decoration_3D, 2
    /// adds Ribbon, and any other value adds Shape. Shape in the fallback list does not affect
    /// GetItemList, which answers Shape before it consults this list.
    /// </summary>
    public List<CakeCategory> GetCategoryList(int shopIndex)
    {
        if (shopIndex == 3)
        {
            return new List<CakeCategory>
            {
                CakeCategory.Color,
                CakeCategory.Decoration_2D,
                CakeCategory.Decoration_3D,
                CakeCategory.Top,
            };
        }
        else if (shopIndex == 2)
        {
            return new List<CakeCategory>
            {
                CakeCategory.Color,
                CakeCategory.Decoration_2D,
                CakeCategory.Ribbon,
                CakeCategory.Top,
            };
        }
        else
        {
            return new List<CakeCategory>
            {
                CakeCategory.Shape,
                CakeCategory.Color,
                CakeCategory.Decoration_2D,
                CakeCategory.Top,
            };
        }
    }

    #endregion
}
