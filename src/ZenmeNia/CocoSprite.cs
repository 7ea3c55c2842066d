/*
 * Extension methods that load a Sprite from a Resources folder by path, put it on a UI Image and
 * can resize the Image to the sprite's native size. When no sprite loads, the Image keeps its old
 * sprite and an error is logged. Both methods behave the same way; only their parameter names
 * differ.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZenmeNia
{
    public static class CocoSprite
    {
        /// <summary>
        ///     加载Resource文件夹下图片
        /// </summary>
        public static void SetSprite(this Image image, string name, bool pNativeSize = false)
        {
            string path = name;
            // The path is relative to a Resources folder and has no file extension.
            var sprite = Resources.Load<Sprite>(path);
            if (sprite != null)
            {
                image.sprite = sprite;
                if (pNativeSize)
                    image.SetNativeSize();
            }
            else
                Debug.LogError(name + " : not sprite");
        }

        /// <summary>
        ///     用路径加载图片
        /// </summary>
        public static void SetSpriteWithRealPath(this Image image, string path, bool pNativeSize = false)
        {
            var sprite = Resources.Load<Sprite>(path);
            if (sprite != null)
            {
                image.sprite = sprite;
                if (pNativeSize)
                    image.SetNativeSize();
            }
            else
                Debug.LogError(path + " : not sprite");
        }
    }
}
