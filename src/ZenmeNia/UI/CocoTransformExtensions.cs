using UnityEngine;

/// <summary>Shortcuts on transforms: one local axis, a rect's size, removing the children.</summary>
public static class CocoTransformExtensions
{
    /// <summary>Sets the world x (CardEditManager moves a photo button by it).</summary>
    public static void Set_X(this Transform trans, float x)
    {
        Vector3 pos = trans.position;
        pos.x = x;
        trans.position = pos;
    }

    public static void SetLocal_X(this Transform trans, float x)
    {
        Vector3 pos = trans.localPosition;
        pos.x = x;
        trans.localPosition = pos;
    }

    public static void SetLocal_Y(this Transform trans, float y)
    {
        Vector3 pos = trans.localPosition;
        pos.y = y;
        trans.localPosition = pos;
    }

    /// <summary>Back to the parent's origin: no offset, no rotation, unit scale.</summary>
    public static void SetTransformZero(this Transform trans)
    {
        ZenmeNia.CommonTransform.SetTransformZero(trans);
    }

    /// <summary>Destroys every child; they leave the hierarchy at once.</summary>
    public static void RemoveAllChildren(this Transform trans)
    {
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            GameObject child = trans.GetChild(i).gameObject;
            child.transform.SetParent(null, false);
            Object.Destroy(child);
        }
    }

    public static Vector2 GetSize(this RectTransform rect)
    {
        return rect.rect.size;
    }

    public static float GetWidth(this RectTransform rect)
    {
        return rect.rect.width;
    }

    public static float GetHeight(this RectTransform rect)
    {
        return rect.rect.height;
    }

    public static void SetSize(this RectTransform rect, Vector2 size)
    {
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
    }

    public static void SetWidth(this RectTransform rect, float width)
    {
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
    }

    public static void SetHeight(this RectTransform rect, float height)
    {
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }
}
