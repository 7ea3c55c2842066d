/*
 * Extension methods on HomeCategory that read each category's item list from a shared HomeData and
 * apply it to a SkinnedMeshRenderer. Skin color categories are read as Color32 lists and all
 * others as int lists. RandomIndex picks a position within that list. SetRenderColor tints every
 * material of a renderer. SetBlendShape turns on one blend shape within a block of ItemCount
 * shapes and turns the rest off.
 */
using UnityEngine;
using TabTale;

public static class HomeCategoryExtend
{
    static HomeData _HomeData;

    /// <summary>
    /// Created on first access and then shared by every extension call.
    /// </summary>
    static HomeData HomeData {
        get {
            if (_HomeData == null)
            {
                _HomeData = new HomeData();
            }
            return _HomeData;
        }
    }

    public static int RandomIndex(this HomeCategory pCategory)
    {
        System.Collections.ICollection tList;
        switch (pCategory)
        {
            case HomeCategory.SkinColor:
            case HomeCategory.SkinColor_Boy:
                tList = GetItemList<Color32>(pCategory);
                break;

            default:
                tList = GetItemList<int>(pCategory);
                break;
        }

        int tBound = tList.Count;
        // The integer overload of Random.Range excludes the upper bound, so a list of 5 items
        // gives 0 to 4.
        return Random.Range(0, tBound);
    }

    static int CategoryLength(this HomeCategory pCategory)
    {
        System.Collections.ICollection tList;
        switch (pCategory)
        {
            case HomeCategory.SkinColor:
            case HomeCategory.SkinColor_Boy:
                tList = GetItemList<Color32>(pCategory);
                break;

            default:
                tList = GetItemList<int>(pCategory);
                break;
        }

        return tList.Count;
    }

    static T GetValue<T>(this HomeCategory pCategory, int pIndex)
    {
        T tValue = default(T);

        System.Collections.Generic.List<T> tList = GetItemList<T>(pCategory);
        if (tList != null)
        {
            // pIndex is not range-checked, so an index outside the list throws
            // ArgumentOutOfRangeException.
            tValue = tList[pIndex];
        }

        return tValue;
    }

    static System.Collections.Generic.List<T> GetItemList<T>(this HomeCategory pCategory)
    {
        object tList = HomeData.GetData(pCategory);
        // The as cast gives null when the stored object is not a List of T, and GetValue then
        // returns default(T).
        return tList as System.Collections.Generic.List<T>;
    }

    public static void SetRenderColor(this HomeCategory pCatergory, SkinnedMeshRenderer pRenderer, int pTargetIndex)
    {
        if (pRenderer == null)
        {
            Debug.LogError("SkinnedMeshRenderer is null");
            return;
        }

        Color32 tColor = GetValue<Color32>(pCatergory, pTargetIndex);

        // Unity's materials property returns this renderer's own material instances, so only this
        // renderer is recolored.
        Material[] tMats = pRenderer.materials;

        tMats.ForEach(item => item.color = tColor);
    }

    public static void SetBlendShape(this HomeCategory pCatergory, SkinnedMeshRenderer pRenderer, int pTargetIndex)
    {
        int tStartIndex = ItemStartIndex(pCatergory);

        SetBlendShapeWithStartIndex(pCatergory, pRenderer, pTargetIndex, tStartIndex);
    }

    public static void SetBlendShapeWithStartIndex(this HomeCategory pCatergory, SkinnedMeshRenderer pRenderer, int pTargetIndex, int pStartIndex)
    {
        if (pRenderer == null)
        {
            Debug.LogError("SkinnedMeshRenderer is null");
            return;
        }

        int tIndex = pStartIndex;

        int tLength = ItemCount(pCatergory);
        // Example: start 0, target 3, count 10 sets shape 3 to weight 100 and shapes 0 to 2 and 4
        // to 9 to weight 0. A target outside 0 to 9 sets all of them to 0.
        for (int i = 0, tLen = tLength; i < tLen; i++)
        {
            int tHairIndex = tIndex + i;
            pRenderer.SetBlendShapeWeight(tHairIndex, pTargetIndex == i ? 100 : 0);
        }
    }

    /// <summary>
    /// Returns 0 for every category, HairStyle included.
    /// </summary>
    static int ItemStartIndex(HomeCategory pCatergory)
    {
        switch (pCatergory)
        {
            case HomeCategory.HairStyle:
                return 0;
        }
        return 0;
    }

    /// <summary>
    /// Fixed at 10 for every category, whatever the length of its list.
    /// </summary>
    public static int ItemCount(this HomeCategory pCatergory)
    {
        return 10;
    }
}
