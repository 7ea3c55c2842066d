using UnityEngine;

/// <summary>Sets one world axis of a transform (CardEditManager moves a photo button by its world x).</summary>
public static class CocoTransformPositionExtensions
{
    public static void Set_X(this Transform trans, float x)
    {
        Vector3 pos = trans.position;
        pos.x = x;
        trans.position = pos;
    }
}
