using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace ZenmeNia
{
    /// <summary>Base of every config holder: an id and its place in its list.</summary>
    public class CocoHolderBase
    {
        public string id;
        public int order;

        public override string ToString()
        {
            return PrintContent(string.Empty);
        }

        protected virtual string PrintContent(string indentations)
        {
            return string.Format("{0}{1}: id={2}, order={3}", indentations, GetType().Name, id, order);
        }
    }

    /// <summary>An asset named by its path under Resources (the extension is dropped to load it).</summary>
    public class CocoAssetHolder<T> where T : UnityEngine.Object
    {
        public string assetPath;

        public string ResourcePath
        {
            get
            {
                if (string.IsNullOrEmpty(assetPath)) return assetPath;
                return assetPath.Substring(0, assetPath.Length - Path.GetExtension(assetPath).Length);
            }
        }

        public T LoadAsset()
        {
            return string.IsNullOrEmpty(assetPath) ? null : Resources.Load<T>(ResourcePath);
        }
    }

    /// <summary>An item icon, with an optional material for it.</summary>
    public class CocoDressSpriteHolder : CocoAssetHolder<Sprite>
    {
        public CocoAssetMaterialHolder materialHolder;
    }

    /// <summary>One model part of an item: its mesh name (the file name of the path) and sub-mesh count.</summary>
    public class CocoDressModelHolder : CocoAssetHolder<GameObject>
    {
        public int subMeshCount = 1;
    }

    /// <summary>A dress item: its icons and model parts; ParentHolder is its category.</summary>
    public class CocoDressItemHolder : CocoHolderBase
    {
        public List<CocoDressSpriteHolder> spriteHolders = new List<CocoDressSpriteHolder>();
        public List<CocoDressModelHolder> modelHolders = new List<CocoDressModelHolder>();

        private CocoDressCategoryHolder m_ParentHolder;
        public CocoDressCategoryHolder ParentHolder { get { return m_ParentHolder; } }
        internal void SetParent(CocoDressCategoryHolder parent) { m_ParentHolder = parent; }

        public void LoadIconImage(Image image, bool nativeSize)
        {
            if (image == null || spriteHolders.Count <= 0) return;
            image.SetSprite(spriteHolders[0].ResourcePath, nativeSize);
            if (spriteHolders[0].materialHolder != null)
            {
                image.material = spriteHolders[0].materialHolder.LoadAsset();
            }
        }
    }

    /// <summary>
    /// A dress category. Wearing one of its items takes off the other item of the category and the
    /// items of the categories in excludeCategoryIds (and of those that exclude this one).
    /// </summary>
    public class CocoDressCategoryHolder : CocoHolderBase
    {
        public CocoDressCoverLayer coverLayer = CocoDressCoverLayer.None;
        public List<string> excludeCategoryIds = new List<string>();
        public List<CocoDressItemHolder> itemHolders = new List<CocoDressItemHolder>();

        public bool Excludes(string categoryId)
        {
            return categoryId == id || (excludeCategoryIds != null && excludeCategoryIds.Contains(categoryId));
        }
    }

    /// <summary>A role the role control can create: its config id and the items it wears at first.</summary>
    public class CocoRoleConfigHolder : CocoHolderBase
    {
        public List<string> defaultItemIds = new List<string>();
    }

    /// <summary>A category as offered to a role in a scene: the item entries in their order.</summary>
    public class CocoRoleDressCategoryHolder : CocoHolderBase
    {
        public List<CocoRoleDressItemHolder> itemHolders = new List<CocoRoleDressItemHolder>();
    }

    /// <summary>What a role may wear in a scene, by category.</summary>
    public class CocoRoleDressSceneHolder : CocoHolderBase
    {
        public List<CocoRoleDressCategoryHolder> categoryHolders = new List<CocoRoleDressCategoryHolder>();

        private Dictionary<string, List<CocoRoleDressItemHolder>> m_CategoryItemHolderDic;
        public Dictionary<string, List<CocoRoleDressItemHolder>> CategoryItemHolderDic
        {
            get
            {
                if (m_CategoryItemHolderDic == null)
                {
                    m_CategoryItemHolderDic = new Dictionary<string, List<CocoRoleDressItemHolder>>();
                    foreach (var category in categoryHolders)
                    {
                        m_CategoryItemHolderDic[category.id] = category.itemHolders;
                    }
                }
                return m_CategoryItemHolderDic;
            }
        }
    }

    /// <summary>A role's dress offer, per scene.</summary>
    public class CocoRoleDressHolder : CocoHolderBase
    {
        public List<CocoRoleDressSceneHolder> sceneHolders = new List<CocoRoleDressSceneHolder>();

        public CocoRoleDressSceneHolder GetSceneHolder(string sceneId)
        {
            var holder = sceneHolders.Find(h => h.id == sceneId);
            if (holder == null) Debug.LogErrorFormat("CocoRoleDressHolder [{0}]: no scene holder [{1}]", id, sceneId);
            return holder;
        }
    }

    /// <summary>
    /// The role and dress-item config, loaded from JSON (see Resources/Config/asset_config.json):
    /// { "roleHolders": [{ "id", "defaultItemIds": [] }],
    ///   "categoryHolders": [{ "id", "coverLayer": "Dress", "excludeCategoryIds": [],
    ///       "itemHolders": [{ "id", "spriteHolders": [{ "assetPath", "materialHolder": { "assetPath" } }],
    ///                         "modelHolders": [{ "assetPath", "subMeshCount" }] }] }],
    ///   "roleDressHolders": [{ "id", "sceneHolders": [{ "id", "categoryHolders": [{ "id",
    ///       "itemHolders": [{ "id", "price": 0, "lockType": "Non" }] }] }] }] }
    /// An item without spriteHolders gets "icons/&lt;id&gt;.png"; one without modelHolders gets one mesh named by its id.
    /// </summary>
    public class CocoAssetConfigHolder
    {
        public List<CocoRoleConfigHolder> roleHolders = new List<CocoRoleConfigHolder>();
        public List<CocoDressCategoryHolder> categoryHolders = new List<CocoDressCategoryHolder>();
        public List<CocoRoleDressHolder> roleDressHolders = new List<CocoRoleDressHolder>();

        private readonly Dictionary<string, CocoDressItemHolder> m_ItemHolders = new Dictionary<string, CocoDressItemHolder>();

        static CocoAssetConfigHolder()
        {
            JsonMapper.RegisterImporter<string, CocoLockType>(s => (CocoLockType)Enum.Parse(typeof(CocoLockType), s, true));
            JsonMapper.RegisterImporter<string, CocoDressCoverLayer>(s => (CocoDressCoverLayer)Enum.Parse(typeof(CocoDressCoverLayer), s, true));
        }

        public static CocoAssetConfigHolder Load(string json)
        {
            var holder = JsonMapper.ToObject<CocoAssetConfigHolder>(json) ?? new CocoAssetConfigHolder();
            holder.Link();
            return holder;
        }

        public static CocoAssetConfigHolder LoadFromResources(string path)
        {
            TextAsset asset = Resources.Load<TextAsset>(path);
            if (asset == null)
            {
                Debug.LogError("CocoAssetConfigHolder: no config at " + path);
                return new CocoAssetConfigHolder();
            }
            return Load(asset.text);
        }

        /// <summary>Sets orders, parents, default icons and models, and links role entries to items.</summary>
        private void Link()
        {
            for (int c = 0; c < categoryHolders.Count; c++)
            {
                var category = categoryHolders[c];
                category.order = c;
                for (int i = 0; i < category.itemHolders.Count; i++)
                {
                    var item = category.itemHolders[i];
                    item.order = i;
                    item.SetParent(category);
                    if (item.spriteHolders == null || item.spriteHolders.Count == 0)
                        item.spriteHolders = new List<CocoDressSpriteHolder> { new CocoDressSpriteHolder { assetPath = "icons/" + item.id + ".png" } };
                    if (item.modelHolders == null || item.modelHolders.Count == 0)
                        item.modelHolders = new List<CocoDressModelHolder> { new CocoDressModelHolder { assetPath = item.id } };
                    if (m_ItemHolders.ContainsKey(item.id))
                        Debug.LogErrorFormat("CocoAssetConfigHolder: item [{0}] is in two categories", item.id);
                    else
                        m_ItemHolders.Add(item.id, item);
                }
            }
            foreach (var role in roleDressHolders)
                foreach (var scene in role.sceneHolders)
                    foreach (var category in scene.categoryHolders)
                        for (int i = 0; i < category.itemHolders.Count; i++)
                        {
                            var entry = category.itemHolders[i];
                            entry.order = i;
                            entry.LinkedDressItemHolder = GetItemHolder(entry.id);
                            if (entry.LinkedDressItemHolder == null)
                                Debug.LogErrorFormat("CocoAssetConfigHolder: [{0}/{1}/{2}] names unknown item [{3}]", role.id, scene.id, category.id, entry.id);
                        }
        }

        public CocoRoleConfigHolder GetRoleHolder(string roleId)
        {
            return roleHolders.Find(h => h.id == roleId);
        }

        public CocoDressItemHolder GetItemHolder(string itemId)
        {
            CocoDressItemHolder holder;
            return itemId != null && m_ItemHolders.TryGetValue(itemId, out holder) ? holder : null;
        }

        public CocoRoleDressHolder GetRoleDressHolder(string roleDressId)
        {
            var holder = roleDressHolders.Find(h => h.id == roleDressId);
            if (holder == null) Debug.LogErrorFormat("CocoAssetConfigHolder: no role dress holder [{0}]", roleDressId);
            return holder;
        }

        /// <summary>
        /// A random entry of the category offered to the role (scene holder of the same id). Unless
        /// includeLocked, only entries whose lockType is Non are drawn. Null when there is none.
        /// </summary>
        public CocoRoleDressItemHolder GetRoleRandomItemHolder(string roleDressId, string categoryId, bool includeLocked)
        {
            var roleHolder = GetRoleDressHolder(roleDressId);
            var sceneHolder = roleHolder == null ? null : roleHolder.GetSceneHolder(roleDressId);
            List<CocoRoleDressItemHolder> items;
            if (sceneHolder == null || !sceneHolder.CategoryItemHolderDic.TryGetValue(categoryId, out items) || items == null)
                return null;
            var pool = includeLocked ? items : items.FindAll(item => item.lockType == CocoLockType.Non);
            return pool.Count > 0 ? pool[UnityEngine.Random.Range(0, pool.Count)] : null;
        }
    }

    /// <summary>Holds the asset config, loaded from Resources on first use.</summary>
    public class CocoAssetControl
    {
        public const string CONFIG_PATH = "Config/asset_config";

        private CocoAssetConfigHolder m_ConfigHolder;

        public CocoAssetConfigHolder ConfigHolder
        {
            get { return m_ConfigHolder ?? (m_ConfigHolder = CocoAssetConfigHolder.LoadFromResources(CONFIG_PATH)); }
            set { m_ConfigHolder = value; }
        }
    }
}
