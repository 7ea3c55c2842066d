using UnityEngine;

/// <summary>Short tweens on an object (over LeanTween): move, local move, local Y move, rotate, stop.</summary>
public static class CCAction
{
    public static LTDescr Move(GameObject go, Vector3 position, float time, LeanTweenType ease = LeanTweenType.linear)
    {
        return LeanTween.move(go, position, time).setEase(ease);
    }

    public static LTDescr MoveLocal(GameObject go, Vector3 localPosition, float time, LeanTweenType ease = LeanTweenType.linear)
    {
        return LeanTween.moveLocal(go, localPosition, time).setEase(ease);
    }

    public static LTDescr MoveLocalY(this GameObject go, float y, float time, LeanTweenType ease = LeanTweenType.linear)
    {
        return LeanTween.moveLocalY(go, y, time).setEase(ease);
    }

    /// <summary>Turns the object to the given world euler angles (the short way round).</summary>
    public static LTDescr RotateTo(GameObject go, Vector3 eulerAngles, float time, LeanTweenType ease = LeanTweenType.linear)
    {
        return LeanTween.rotate(go, eulerAngles, time).setEase(ease);
    }

    /// <summary>Stops every tween on the object where it is.</summary>
    public static void Stop(GameObject go)
    {
        LeanTween.cancel(go);
    }
}
