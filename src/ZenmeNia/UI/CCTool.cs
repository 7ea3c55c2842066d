using System;
using System.Globalization;
using UnityEngine;
using ZenmeNia;

/// <summary>Small helpers: UI/screen positions, photo fitting, device class, saved times.</summary>
public static class CCTool
{
    private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
    /// <summary>How far in front of a perspective UI camera the UI lies (the canvas plane distance).</summary>
    private const float UIPlaneDistance = 100f;

    /// <summary>The screen point of a UI world position, as the UI camera sees it.</summary>
    public static Vector3 GetUIToScreenPos(this Vector3 pos)
    {
        Camera cam = CocoMainController.UICamera;
        return cam != null ? cam.WorldToScreenPoint(pos) : pos;
    }

    /// <summary>The UI world position under a screen point, as the UI camera sees it.</summary>
    public static Vector3 GetScreenToUIWorldPos(Vector2 screenPos)
    {
        Camera cam = CocoMainController.UICamera;
        if (cam == null) return new Vector3(screenPos.x, screenPos.y, 0f);
        return cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, cam.orthographic ? 0f : UIPlaneDistance));
    }

    /// <summary>The uvRect that fills the rect with the texture, cropping its long side around the centre.</summary>
    public static Rect AutoAdaptImage(RectTransform rectTrans, Texture texture)
    {
        Rect rect = rectTrans.rect;
        if (texture == null || rect.width <= 0f || rect.height <= 0f || texture.width <= 0 || texture.height <= 0)
        {
            return new Rect(0f, 0f, 1f, 1f);
        }
        float rectAspect = rect.width / rect.height;
        float texAspect = (float)texture.width / texture.height;
        if (texAspect > rectAspect)
        {
            float w = rectAspect / texAspect;
            return new Rect((1f - w) / 2f, 0f, w, 1f);
        }
        float h = texAspect / rectAspect;
        return new Rect(0f, (1f - h) / 2f, 1f, h);
    }

    /// <summary>A device with 2 GB of memory or less.</summary>
    public static bool IsLowDevice()
    {
        return SystemInfo.systemMemorySize <= 2048;
    }

    /// <summary>Now, as a string that StringConverToDateTime reads back.</summary>
    public static string RecordCurTime()
    {
        return DateTime.Now.ToString(TimeFormat, CultureInfo.InvariantCulture);
    }

    /// <summary>The time RecordCurTime wrote; an empty or unreadable string gives DateTime.MinValue.</summary>
    public static DateTime StringConverToDateTime(string time)
    {
        DateTime result;
        if (!string.IsNullOrEmpty(time) && DateTime.TryParseExact(time, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
        {
            return result;
        }
        if (!string.IsNullOrEmpty(time) && DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
        {
            return result;
        }
        return DateTime.MinValue;
    }
}
