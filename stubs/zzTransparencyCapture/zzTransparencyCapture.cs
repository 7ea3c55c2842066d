// Stands in for the zzTransparencyCapture plugin (global namespace): captureScreenshot(folder, fileName) reads the
// screen (headless: the active RenderTexture, else a blank frame) into a Screen-sized texture with alpha and writes
// it as a PNG file to <persistentDataPath>/<folder>/<fileName>. Only what TransparencyCaptureToFile calls.
using System.IO;
using UnityEngine;

public static class zzTransparencyCapture
{
    public static Texture2D capture()
    {
        var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();
        return tex;
    }

    public static void captureScreenshot(string folder, string fileName)
    {
        Texture2D tex = capture();
        string dir = Path.Combine(Application.persistentDataPath, folder);
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(Path.Combine(dir, fileName), tex.EncodeToPNG());
        Object.Destroy(tex);
    }
}
