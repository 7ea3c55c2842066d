/*
 * Supplies the makeup catalog from hard-coded values: category lists for each gender, item lists
 * for each category, and static helpers for grid layout, clear items, lock types and task keys.
 * Category and item lists are built on first request. Both genders share one category field, and
 * the girl and boy getters tell which gender is cached by the category of its first entry.
 * GetMakeupCategoryData searches only that cached list, so a list getter must run first. Lock type
 * is decided per category first, and only categories without a category-level lock look up a lock
 * for each item.
 */
using System;
using System.Collections.Generic;
using ZenmeNia;
using Game.Dressup;
using UnityEngine;

namespace Game.Makeup
{ 
    /// <summary>
    /// Builds the category lists and item lists in code the first time they are asked for and keeps
    /// them for the life of the instance; the category list is rebuilt when the other gender's is asked for.
    /// </summary>
    public class GameMakeupData
    {
        /// <summary>
        /// Holds the category list of whichever gender was requested last; entry 0 is Hair for
        /// girls and HairBoy for boys.
        /// </summary>
        private List<GameMakeupCategoryData> m_CategoryList;
        /// <summary>
        /// Built once by InitItemData on the first GetMakeupItemList call and holds item lists for
        /// the categories of both genders.
        /// </summary>
        private Dictionary<GameMakeupCategory, List<MakeupRoleItemData>> m_ItemDatas;

        public GameMakeupData()
        { 
        }

        public GameMakeupCategoryData GetMakeupCategoryData(GameMakeupCategory pCategory)
        {
            // Requires a category list getter to have run first, because foreach over a null list
            // throws. Only the cached gender's categories are found, so Beard yields null while
            // the girl list is cached.
            foreach (GameMakeupCategoryData data in m_CategoryList)
            {
                if (data.Category == pCategory)
                {
                    return data;
                }
            }
            return null;
        }
          
        
        /// <summary>
        /// Female is the default; any gender other than Female or Male returns null without
        /// touching the cache.
        /// </summary>
        public List<GameMakeupCategoryData> GetMakeupCategoryList(RoleGender gender = RoleGender.Female)
        {
            switch (gender)
            {
                case RoleGender.Female:
                    return GetGirlCategoryList();
                case RoleGender.Male:
                    return GetBoyCategoryList();
                default:
                    return null;
            }
        }
         
        
        
        /// <summary>
        /// Girls and boys share one cache: asking for the other gender's list rebuilds it for
        /// that gender.
        /// </summary>
        public List<GameMakeupCategoryData> GetGirlCategoryList()
        {
            // Indexing entry 0 is valid only because both init methods always add four entries,
            // with the hair category first.
            if (m_CategoryList == null || m_CategoryList[0].Category != GameMakeupCategory.Hair)
            {
                // Clearing first makes the init method allocate a new list instead of appending to
                // the other gender's four entries.
                m_CategoryList = null;
                InitGirlCategoryData();
            }
            return m_CategoryList;
        }
        
        public List<GameMakeupCategoryData> GetBoyCategoryList()
        {
            // Mirrors the girl check: a cached girl list has Hair at entry 0, so it fails this
            // test and is replaced.
            if (m_CategoryList == null || m_CategoryList[0].Category != GameMakeupCategory.HairBoy)
            {
                m_CategoryList = null;
                InitBoyCategoryData();
            }
            return m_CategoryList;
        }

        public List<MakeupRoleItemData> GetMakeupItemList(GameMakeupCategory pCategory)
        {
            // Built on first use; later calls return the same list instances, so a caller that
            // modifies a list changes the cache.
            if (m_ItemDatas == null)
            {
                InitItemData();
            }

            // Categories without items, such as Eyeshadow or Painting, return null rather than an
            // empty list.
            if (m_ItemDatas.ContainsKey(pCategory))
            {
                return m_ItemDatas[pCategory];
            }

            return null;
        }
 
        /// <summary>
        /// Adds the four girl categories in tab order: hair, eye colour, eyelash, lipstick.
        /// </summary>
        private void InitGirlCategoryData()
        {
            if (m_CategoryList == null)
            {
                m_CategoryList = new List<GameMakeupCategoryData>();
            }

            GameMakeupCategoryData hairData = new GameMakeupCategoryData();
            hairData.Category = GameMakeupCategory.Hair;
            hairData.IconNormalPath = "Sprite/Category/ico_girl_hair";
            hairData.ItemPrefabsPath = "prefabs/Makeup_Item_HairStyle";

            GameMakeupCategoryData eyecolorData = new GameMakeupCategoryData();
            eyecolorData.Category = GameMakeupCategory.Eyecolor;
            eyecolorData.IconNormalPath = "Sprite/Category/ico_girl_eye";
            eyecolorData.ItemPrefabsPath = "prefabs/Makeup_Item_Eyecolor";

            GameMakeupCategoryData eyelashData = new GameMakeupCategoryData();
            eyelashData.Category = GameMakeupCategory.Eyelash;
            eyelashData.IconNormalPath = "Sprite/Category/ico_girl_eyelash";
            eyelashData.ItemPrefabsPath = "prefabs/Makeup_Item_EyeLash";

            GameMakeupCategoryData lipstickData = new GameMakeupCategoryData();
            lipstickData.Category = GameMakeupCategory.Lipstick;
            lipstickData.IconNormalPath = "Sprite/Category/ico_girl_lipstick";
            lipstickData.ItemPrefabsPath = "prefabs/Makeup_Item_Lipstick";
            
            // Hair must stay first, because GetGirlCategoryList recognises a cached girl list by
            // its first entry.
            m_CategoryList.Add(hairData);
            m_CategoryList.Add(eyecolorData);
            m_CategoryList.Add(eyelashData);
            m_CategoryList.Add(lipstickData);
        }
        
        /// <summary>
        /// Adds the four boy categories in tab order: hair, beard, eyebrow, moustache.
        /// </summary>
        private void InitBoyCategoryData()
        {
            if (m_CategoryList == null)
            {
                m_CategoryList = new List<GameMakeupCategoryData>();
            }

            GameMakeupCategoryData hairData = new GameMakeupCategoryData();
            hairData.Category = GameMakeupCategory.HairBoy;
            hairData.IconNormalPath = "Sprite/Category/ico_boy_hair";
            hairData.ItemPrefabsPath = "prefabs/Makeup_Item_HairStyle_boy";

            GameMakeupCategoryData beardData = new GameMakeupCategoryData();
            beardData.Category = GameMakeupCategory.Beard;
            beardData.IconNormalPath = "Sprite/Category/ico_boy_beards";
            beardData.ItemPrefabsPath = "prefabs/Makeup_Item_Beard";

            GameMakeupCategoryData eyebrowData = new GameMakeupCategoryData();
            eyebrowData.Category = GameMakeupCategory.Eyebrow;
            eyebrowData.IconNormalPath = "Sprite/Category/ico_boy_brow";
            eyebrowData.ItemPrefabsPath = "prefabs/Makeup_Item_Eyebrow";

            GameMakeupCategoryData moustacheData = new GameMakeupCategoryData();
            moustacheData.Category = GameMakeupCategory.Moustache;
            moustacheData.IconNormalPath = "Sprite/Category/ico_boy_moustache";
            moustacheData.ItemPrefabsPath = "prefabs/Makeup_Item_Moustache";
            
            // HairBoy must stay first, because GetBoyCategoryList recognises a cached boy list by
            // its first entry.
            m_CategoryList.Add(hairData);
            m_CategoryList.Add(beardData);
            m_CategoryList.Add(eyebrowData);
            m_CategoryList.Add(moustacheData);
        }
        
        /// <summary>
        /// Builds a key from the enum name and a gender suffix; for example Lipstick with isgirl
        /// true gives "Lipstick_girl", and Beard with false gives "Beard_boy".
        /// </summary>
        public static string GetTaskType(GameMakeupCategory category, bool isgirl)
        {
            string gender = isgirl ? "_girl" : "_boy";
            return category.ToString() + gender;
        }
   
        /// <summary>
        /// Fills one list per category with sequential indices. Lipstick, Eyecolor, Eyelash and
        /// Eyebrow get 1 to 9 (nine items), Hair and HairBoy get 1 to 10, and Beard and Moustache
        /// get 0 to 9. The Beard and Moustache lists therefore begin with index 0, the index that
        /// GetClearItemData uses.
        /// </summary>
        private void InitItemData()
        {
            if (m_ItemDatas == null)
            {
                m_ItemDatas = new Dictionary<GameMakeupCategory, List<MakeupRoleItemData>>();
            }
            
            MakeupRoleItemData itemData = new MakeupRoleItemData();

            List<MakeupRoleItemData> lipstickDatas = new List<MakeupRoleItemData>();
            for (int i = 1; i <= 9; i++)
            {
                itemData = new MakeupRoleItemData();
                itemData.index = i;
                itemData.category = GameMakeupCategory.Lipstick;
                lipstickDatas.Add(itemData);
            }
            // Dictionary.Add throws on a repeated key, so this method must run only once per
            // instance; the null check in GetMakeupItemList ensures that.
            m_ItemDatas.Add(GameMakeupCategory.Lipstick, lipstickDatas);
            
            List<MakeupRoleItemData> eyecolorDatas = new List<MakeupRoleItemData>();
            for (int i = 1; i <= 9; i++)
            {
                itemData = new MakeupRoleItemData();
                itemData.index = i;
                itemData.category = GameMakeupCategory.Eyecolor;
                eyecolorDatas.Add(itemData);
            }
            m_ItemDatas.Add(GameMakeupCategory.Eyecolor, eyecolorDatas);
            
            List<MakeupRoleItemData> lasheDatas = new List<MakeupRoleItemData>();
            for (int i = 1; i <= 9; i++)
            {
                itemData = new MakeupRoleItemData();
                itemData.index = i;
                itemData.category = GameMakeupCategory.Eyelash;
                lasheDatas.Add(itemData);
            }
            m_ItemDatas.Add(GameMakeupCategory.Eyelash, lasheDatas);
            
            List<MakeupRoleItemData> hairdDatas = new List<MakeupRoleItemData>();
            for (int i = 1; i <= 10; i++)
            {
                itemData = new MakeupRoleItemData();
                itemData.index = i;
                itemData.category = GameMakeupCategory.Hair;
                hairdDatas.Add(itemData);
            }
            m_ItemDatas.Add(GameMakeupCategory.Hair, hairdDatas);
            
            List<MakeupRoleItemData> hairBoydDatas = new List<MakeupRoleItemData>();
            for (int i = 1; i <= 10; i++)
            {
                itemData = new MakeupRoleItemData();
                itemData.index = i;
                itemData.category = GameMakeupCategory.HairBoy;
                hairBoydDatas.Add(itemData);
            }
            m_ItemDatas.Add(GameMakeupCategory.HairBoy, hairBoydDatas);

            List<MakeupRoleItemData> beardDatas = new List<MakeupRoleItemData>();
            // Starts at 0 rather than 1, which gives ten entries, the first of them the index-0
            // item.
            for (int i = 0; i <= 9; i++)
            {
                itemData = new MakeupRoleItemData();
                itemData.index = i;
                itemData.category = GameMakeupCategory.Beard;
                beardDatas.Add(itemData);
            }
            m_ItemDatas.Add(GameMakeupCategory.Beard, beardDatas);
            
            List<MakeupRoleItemData> eyebrowData = new List<MakeupRoleItemData>();
            for (int i = 1; i <= 9; i++)
            {
                itemData = new MakeupRoleItemData();
                itemData.index = i;
                itemData.category = GameMakeupCategory.Eyebrow;
                eyebrowData.Add(itemData);
            }
            m_ItemDatas.Add(GameMakeupCategory.Eyebrow, eyebrowData);
            
            List<MakeupRoleItemData> moustacheData = new List<MakeupRoleItemData>();
            for (int i = 0; i <= 9; i++)
            {
                itemData = new MakeupRoleItemData();
                itemData.index = i;
                itemData.category = GameMakeupCategory.Moustache;
                moustacheData.Add(itemData);
            }
            m_ItemDatas.Add(GameMakeupCategory.Moustache, moustacheData);
        }
        
        /// <summary>
        /// Returns layout values for the item grid. Both hair categories get top padding and row
        /// spacing of 30 with 126x138 cells. Every other category gets padding and spacing of 10
        /// with taller 126x165 cells.
        /// </summary>
        public static GridInfo GetGridInfo(GameMakeupCategory category)
        {
            GridInfo grid = new GridInfo();
            switch (category){
                case GameMakeupCategory.Hair:
                    // RectOffset arguments are left, right, top, bottom, so this gives 15 left and
                    // 30 top.
                    grid.padding = new RectOffset(15, 0, 30, 0);
                    grid.cellSize = new Vector2(126, 138);
                    grid.spacing = new Vector2(0, 30);
                    break;
                case GameMakeupCategory.HairBoy:
                    grid.padding = new RectOffset(15, 0, 30, 0);
                    grid.cellSize = new Vector2(126, 138);
                    grid.spacing = new Vector2(0, 30);
                    break;
                
                default:
                    grid.padding = new RectOffset(15, 0, 10, 0);
                    grid.cellSize = new Vector2(126, 165);
                    grid.spacing = new Vector2(0, 10);
                    break;
            }
            return grid;
        }
        
        /// <summary>
        /// Builds the item that stands for removing a category's makeup, with index 0. Hair,
        /// HairBoy and any other category not listed fall through, and their item keeps its fields
        /// as MakeupRoleItemData constructs them.
        /// </summary>
        public static MakeupRoleItemData GetClearItemData(GameMakeupCategory category)
        {
            MakeupRoleItemData itemData = new MakeupRoleItemData();

            switch (category)
            {
                case GameMakeupCategory.Eyeshadow:
                    itemData.category = GameMakeupCategory.Eyeshadow;
                    itemData.index = 0;
                    break;
                case GameMakeupCategory.Eyelash:
                    itemData.category = GameMakeupCategory.Eyelash;
                    itemData.index = 0;
                    break;
                case GameMakeupCategory.Lipstick:
                    itemData.category = GameMakeupCategory.Lipstick;
                    itemData.index = 0;
                    break;
                case GameMakeupCategory.Painting:
                    itemData.category = GameMakeupCategory.Painting;
                    itemData.index = 0;
                    break;
                case GameMakeupCategory.Eyecolor:
                    itemData.category = GameMakeupCategory.Eyecolor;
                    itemData.index = 0;
                    break;
                case GameMakeupCategory.Eyebrow:
                    itemData.category = GameMakeupCategory.Eyebrow;
                    itemData.index = 0;
                    break;
                case GameMakeupCategory.Beard:
                    itemData.category = GameMakeupCategory.Beard;
                    itemData.index = 0;
                    break;
                case GameMakeupCategory.Moustache:
                    itemData.category = GameMakeupCategory.Moustache;
                    itemData.index = 0;
                    break;
            }

            return itemData;
        }

        /// <summary>
        /// Decides the lock at category level: the five listed categories get RV and all others get
        /// Non. MakeupCategoryButton uses this value to lock its tab.
        /// </summary>
        public static TallenorLockType GetMakeupCategoryLockType(GameMakeupCategory category)
        {
            TallenorLockType _LockType;

            switch (category)
            {
                case GameMakeupCategory.Eyebrow://眉毛
                case GameMakeupCategory.Eyelash://睫毛
                case GameMakeupCategory.Lipstick://嘴唇
                case GameMakeupCategory.Moustache://胡子
                case GameMakeupCategory.Bouquets: // 花束
                    _LockType = TallenorLockType.RV;
                    break;
                default:
                    _LockType = TallenorLockType.Non;
                    break;
            }

            return _LockType;
        }

        /// <summary>
        /// Treats the two levels as exclusive: a category locked as a whole has unlocked items, and
        /// only categories without that lock look up a lock for each item.
        /// </summary>
        public static TallenorLockType ItemLockType(GameMakeupCategory category, int index)
        {
            TallenorLockType _LockType = GetMakeupCategoryLockType(category);

            if (_LockType == TallenorLockType.RV)
            {
                _LockType = TallenorLockType.Non;
            }
            else {

                bool isBeard = category.Equals(GameMakeupCategory.Beard);
                // The index is made zero-based for the tool. For example, Hair item 3 queries
                // position 2 with isBeard false, and Beard item 3 queries position 2 with isBeard
                // true.
                _LockType = DressupItemLockTypeTool.GetMakeupItemLockType(index - 1, isBeard);
            }

            return _LockType;
        }
    }
}
