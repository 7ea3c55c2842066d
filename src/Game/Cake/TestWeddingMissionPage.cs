/*
 * Small data types for the wedding flow: a tagged button that tints itself when selected, the tag
 * it carries, and a saved-card record that deletes its image files. CakeData stores one chosen
 * item per cake category in a six-slot array indexed by category. It can be built as a default or
 * at random from CakeConfigData, and checked against task cake ids from WeddingTaskConfigData.
 */
using System;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using Game.Task;
using Game.Wedding;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using DateTime = System.DateTime;
using File = System.IO.File;
using Directory = System.IO.Directory;
public class WeddintTestSceneButton : ZenmeNia.CocoUIDataButton<WeddintTestSceneButton, GameItemTag>
{
    private bool m_InSelect;
    public bool InSelect
    {
        get
        {
            return m_InSelect;
        }
    }
    /// <summary>
    /// Selection is shown only by tint: cyan when selected, white otherwise, with InSelect
    /// mirroring the state.
    /// </summary>
    public void SetSelected()
    {
        m_InSelect = true;
        MainImage.color = Color.cyan;
    }
    public void SetUnScelec()
    {
        m_InSelect = false;
        MainImage.color = Color.white;
    }
}


[System.Serializable]
public class GameItemTag
{
    public int index;
    public string key;
}

public class CardTextureSaveData
{
    public int cardIndex;

    public DateTime time;

    public List<CardTextureItemData> list;

    /// <summary>
    /// list is null until Init runs, so CLearFile depends on Init being called first.
    /// </summary>
    public void Init()
    {
        list = new List<CardTextureItemData>();
    }

    /// <summary>
    /// Each entry's path is resolved under the "wedding" folder in persistent data; files that are
    /// missing are skipped, and the list itself is left unchanged.
    /// </summary>
    public void CLearFile()
    {
        foreach (var item in list)
        {
            string folderPath = System.IO.Path.Combine(Application.persistentDataPath, "wedding");

            string path = System.IO.Path.Combine(folderPath, item.path);

            if (File.Exists(path))
            {
                Debug.LogError("ClearFile = " + path);
                File.Delete(path);
            }
        }
    }
}

namespace Game.Cake
{
    public class CakeData
    {
        public int type;
        /// <summary>
        /// Slot order is Shape, Color, Decoration_2D, Decoration_3D, Ribbon, Top, which matches
        /// GetCategoryIndex.
        /// </summary>
        public int[] saveData = new int[6];

        public bool randomEnable = true;

        public static CakeData GetDefaultData()
        {
            // The default is type 1 with shape item 1 and every other category 0.
            return new CakeData()
            {
                type = 1,
                saveData = new int[6] { 1, 0, 0, 0, 0, 0, }
            };
        }

        public static CakeData GetRandomData()
        {
            var data = new CakeConfigData();
            // The int Random.Range excludes 4, so type is 1, 2 or 3. One item per category is then
            // picked from that type's lists, in slot order.
            var type = UnityEngine.Random.Range(1, 4);

            var newData = new CakeData()
            {
                type = type,
                saveData = new int[]
                {
                data.GetItemList( type, CakeCategory.Shape).GetRandomItem(),
                data.GetItemList( type, CakeCategory.Color).GetRandomItem(),
                data.GetItemList( type, CakeCategory.Decoration_2D).GetRandomItem(),
                data.GetItemList( type, CakeCategory.Decoration_3D).GetRandomItem(),
                data.GetItemList( type, CakeCategory.Ribbon).GetRandomItem(),
                data.GetItemList( type, CakeCategory.Top).GetRandomItem()
                }
            };
            return newData;
        }

        int GetCategoryIndex(CakeCategory category)
        {
            switch (category)
            {
                case CakeCategory.Shape:
                    return 0;
                case CakeCategory.Color:
                    return 1;
                case CakeCategory.Decoration_2D:
                    return 2;
                case CakeCategory.Decoration_3D:
                    return 3;
                case CakeCategory.Ribbon:
                    return 4;
                case CakeCategory.Top:
                    return 5;
                default:
                    break;
            }
            // An unlisted category maps to 0 and so reads or writes the Shape slot.
            return 0;

        }

        public int GetIndex(CakeCategory category)
        {
            return saveData[GetCategoryIndex(category)];
        }

        public void SetIndex(CakeCategory category, int index)
        {
            saveData[GetCategoryIndex(category)] = index;
        }

        /// <summary>
        /// 是否包含某个任务物体
        /// </summary>
        public bool ContainItem(string key)
        {
            // cats is in slot order, so cats[i] pairs with saveData[i]; the method returns true at
            // the first category whose task cake id equals key.
            List<CakeCategory> cats = new List<CakeCategory>()
            {
                CakeCategory.Shape,
                CakeCategory.Color,
                CakeCategory.Decoration_2D,
                CakeCategory.Decoration_3D,
                CakeCategory.Ribbon,
                CakeCategory.Top,
            };

            Debug.LogError(key);

            for (int i = 0; i < cats.Count; i++)
            {
                Debug.LogError("-------------" + WeddingTaskConfigData.GetTaskCakeID(this.type, cats[i], saveData[i]));
                if (WeddingTaskConfigData.GetTaskCakeID(this.type, cats[i], saveData[i]).Equals(key))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
