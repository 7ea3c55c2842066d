using System;
using System.IO;
using UnityEngine;

/// <summary>Screenshots from a camera and saving textures as image files.</summary>
public static class CCShot
{
    /// <summary>Renders the camera at screen size and reads the rect out of it.</summary>
    public static Texture2D GetScreenShotWithRect(Rect rect, Camera camera, TextureFormat format)
    {
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        RenderTexture oldTarget = camera.targetTexture;
        camera.targetTexture = rt;
        camera.Render();
        RenderTexture.active = rt;
        Texture2D shot = new Texture2D((int)rect.width, (int)rect.height, format, false);
        shot.ReadPixels(rect, 0, 0);
        shot.Apply();
        camera.targetTexture = oldTarget;
        RenderTexture.active = null;
        rt.Release();
        UnityEngine.Object.Destroy(rt);
        return shot;
    }

    /// <summary>Writes the texture under persistentDataPath (PNG for a .png name, else JPG); returns the file's path.</summary>
    public static string SaveTexture(string fileName, Texture2D texture)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        byte[] bytes = fileName.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? texture.EncodeToPNG() : texture.EncodeToJPG();
        File.WriteAllBytes(path, bytes);
        return path;
    }
}
