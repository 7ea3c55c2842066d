/*
 * Holds the dressup categories as lists built in code. Each Init method rebuilds _categoryList
 * with five categories for boy, girl or bridesmaid, two of them RV-locked, and returns it. All
 * three overwrite the same field, so GetCategoryData searches whichever list was built last.
 * GetCategoryDataList picks the list by gender and secondary role. Static helpers build task-type
 * strings, holder names and grid layouts, and GetBridemaidsBouquets lists nine bouquet items.
 */
using System.Collections.Generic;
using ZenmeNia;
using Game.Makeup;
using UnityEngine;

namespace Game.Dressup
{
    public class GameDressupData
    {
        private List<GameDressupCategoryData> _categoryList;

        /// <summary>
        /// The male list is built first and then the female list, so after construction category
        /// lookups resolve against the female set until GetCategoryDataList rebuilds the field.
        /// </summary>
        public GameDressupData()
        {
            InitDressupData_Male();
            InitDressupData_Female();
        }

        /// <summary>
        /// Each call builds new category objects; a gender other than Female or Male returns null
        /// and leaves _categoryList unchanged.
        /// </summary>
        public List<GameDressupCategoryData> GetCategoryDataList(RoleGender gender, bool isSecondaryRole)
        {
            switch (gender)
            {
                case RoleGender.Female:
                {
                    if (isSecondaryRole)
                    {
                        return InitDressupData_Bridemaids();
                    }
                    return InitDressupData_Female();
                }

                case RoleGender.Male:
                    return InitDressupData_Male();

                default:
                    return null;
            }
        }

        private List<GameDressupCategoryData> InitDressupData_Male()
        {
            // Replaces the shared field, so earlier lookups no longer see the previous list.
            _categoryList = new List<GameDressupCategoryData>();

            GameDressupCategoryData category = new GameDressupCategoryData();
            category.CategoryID = "jacket";
            category.m_IconNormalPath = "Sprite/Category/ico_boy_jacket";
            _categoryList.Add(category);

            category = new GameDressupCategoryData();
            category.CategoryID = "pants";
            category.m_IconNormalPath = "Sprite/Category/ico_boy_pants";
            _categoryList.Add(category);

            category = new GameDressupCategoryData();
            category.CategoryID = "shirt";
            category.m_IconNormalPath = "Sprite/Category/ico_boy_shirt";
            // Shirt and tie are the RV-locked male categories; the others keep the default
            // LockType.
            category.LockType = CocoLockType.RV;
            _categoryList.Add(category);

            category = new GameDressupCategoryData();
            category.CategoryID = "shoes";
            category.m_IconNormalPath = "Sprite/Category/ico_boy_shoes";
            _categoryList.Add(category);

            category = new GameDressupCategoryData();
            category.CategoryID = "tie";
            category.m_IconNormalPath = "Sprite/Category/ico_boy_tie";
            category.LockType = CocoLockType.RV;
            _categoryList.Add(category);

            return _categoryList;
        }

        private List<GameDressupCategoryData> InitDressupData_Female()
        {
            _categoryList = new List<GameDressupCategoryData>();

            GameDressupCategoryData category = new GameDressupCategoryData();
            category.CategoryID = "dress";
            category.m_IconNormalPath = "Sprite/Category/ico_girl_dress";
            _categoryList.Add(category);

            category = new GameDressupCategoryData();
            category.CategoryID = "earrings";
            category.m_IconNormalPath = "Sprite/Category/ico_girl_earrings";
            _categoryList.Add(category);

            category = new GameDressupCategoryData();
            category.CategoryID = "necklaces";
            category.m_IconNormalPath = "Sprite/Category/ico_girl_necklace";
            // Necklaces and veil are the RV-locked female categories.
            category.LockType = CocoLockType.RV;
            _categoryList.Add(category);

            category = new GameDressupCategoryData();
            category.CategoryID = "shoes";
            category.m_IconNormalPath = "Sprite/Category/ico_girl_shoes";
            _categoryList.Add(category);

            category = new GameDressupCategoryData();
            category.CategoryID = "veil";
            category.m_IconNormalPath = "Sprite/Category/ico_girl_veil";
            category.LockType = CocoLockType.RV;
            _categoryList.Add(category);

            return _categoryList;
        }

        /// <summary>
        /// Reuses the girl icons for earrings, necklaces and shoes, with its own dress icon and a
        /// bouquets category in place of the veil.
        /// </summary>
        private List<GameDressupCategoryData> InitDressupData_Bridemaids()
        {
            _categoryList = new List<GameDressupCategoryData>();
            GameDressupCategoryData category = new GameDressupCategoryData();
            category.CategoryID = "dress";
            category.m_IconNormalPath = "Sprite/Category/ico_bridesmaid_dress";
            _categoryList.Add(category);

            category = new GameDressupCategoryData();
            category.CategoryID = "earrings";
            category.m_IconNormalPath = "Sprite/Category/ico_girl_earrings";
            _categoryList.Add(category);

            category = new GameDressupCategoryData();
            category.CategoryID = "necklaces";
            category.m_IconNormalPath = "Sprite/Category/ico_girl_necklace";
            category.LockType = CocoLockType.RV;
            _categoryList.Add(category);

            category = new GameDressupCategoryData();
            category.CategoryID = "shoes";
            category.m_IconNormalPath = "Sprite/Category/ico_girl_shoes";
            _categoryList.Add(category);

            category = new GameDressupCategoryData();
            category.CategoryID = "bouquets";
            category.m_IconNormalPath = "Sprite/Category/ico_bridesmaid_flower";
            category.LockType = CocoLockType.RV;
            _categoryList.Add(category);

            return _categoryList;
        }


        /// <summary>
        /// Example: ("dress", true, false) gives "dress_main_girl", and ("dress", false, true)
        /// gives "dress_secondary_boy".
        /// </summary>
        public static string GetTaskType(string keyvalue, bool isgirl, bool isSecondaryRole)
        {
            string isSecondaryRoleStr = isSecondaryRole ? "_secondary_" : "_main_";
            isSecondaryRoleStr += isgirl ? "girl" : "boy";
            return keyvalue + isSecondaryRoleStr;
        }


        /// <summary>
        /// Indices run from 1 to 9 inclusive, all in the Bouquets category, and the index is the
        /// only field that differs.
        /// </summary>
        public List<MakeupRoleItemData> GetBridemaidsBouquets()
        {
            List<MakeupRoleItemData> list = new List<MakeupRoleItemData>();
            for (int i = 1; i <= 9; i++)
            {
                MakeupRoleItemData itemData = new MakeupRoleItemData();
                itemData.index = i;
                itemData.category = GameMakeupCategory.Bouquets;
                list.Add(itemData);
            }
            return list;
        }

        /// <summary>
        /// Linear search over the current list that returns the first match or null; "shoes" exists
        /// in both the boy and girl lists, so the object returned depends on which list was built
        /// last.
        /// </summary>
        public GameDressupCategoryData GetCategoryData(string pCategoryID)
        {
            foreach (var item in _categoryList)
            {
                if (item.CategoryID == pCategoryID)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Genders other than Female and Male give null.
        /// </summary>
        public static string GetHolderType(RoleGender gender)
        {
            switch (gender)
            {
                case RoleGender.Female:
                    return "girl";

                case RoleGender.Male:
                    return "boy";

                default:
                    return null;
            }
        }

        /// <summary>
        /// "bouquets" gets 126x126 cells with 20 top padding and 20 vertical spacing; every other
        /// id gets 126x165 cells with no padding or spacing.
        /// </summary>
        public static GridInfo GetGridInfo(string categoryId)
        {
            var gridInfo = new GridInfo();
            switch (categoryId)
            {
                case "bouquets":
                    {
                        gridInfo.padding = new RectOffset(0, 0, 20, 0);
                        gridInfo.cellSize = new Vector2(126, 126);
                        gridInfo.spacing = new Vector2(0, 20);
                    }break;

                default:
                    {
                        gridInfo.padding = new RectOffset(0, 0, 0, 0);
                        gridInfo.cellSize = new Vector2(126, 165);
                        gridInfo.spacing = new Vector2(0, 0);
                    }break;
            }
            return gridInfo;
        }

    }//end class.

    /// <summary>
    /// Plain data holder; in this file only CategoryID, m_IconNormalPath and LockType are ever set.
    /// </summary>
    public class GameDressupCategoryData
    {
        public string CategoryID;
        public string m_IconNormalPath;
        public string m_IconSelectedPath;
        public string m_BGNormalPath;
        public string m_BGSelectPath;
        public string m_ItemPrefabsPath;
        public GridInfo m_ItemGridInfo;
        public CCAnimationData m_Animation;
        public CocoLockType LockType;
    }


}
