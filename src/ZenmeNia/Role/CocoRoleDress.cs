using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>Which part of the body a dress category covers; used to show or hide items by part.</summary>
    public enum CocoDressCoverLayer
    {
        None,
        Head_Hair,
        Head_Hat,
        Head_Face,
        Head_Accessory,
        Top_Underwear,
        Top_Coat,
        Top_Tie,
        Dress,
        Bottom_Pants,
        Bottom_Shoes,
        Hand,
    }

    /// <summary>
    /// What a role wears: one item per category (wearing another item of the category, or of a
    /// category it excludes, takes the old one off). Each worn item has its renderers under the
    /// role's model. Loading is immediate: callbacks run before the call returns.
    /// </summary>
    public class CocoRoleDress
    {
        private readonly CocoRoleEntity m_Role;
        private readonly CocoAssetConfigHolder m_ConfigHolder;
        private readonly List<CocoDressItemModelSet> m_Items = new List<CocoDressItemModelSet>();
        private readonly HashSet<CocoDressCoverLayer> m_HiddenLayers = new HashSet<CocoDressCoverLayer>();

        public CocoRoleDress(CocoRoleEntity role, CocoAssetConfigHolder configHolder)
        {
            m_Role = role;
            m_ConfigHolder = configHolder;
        }


        public void AddDressItem(string itemId, Action<CocoDressItemModelSet> onFinish = null)
        {
            var set = Dress(itemId);
            if (onFinish != null) onFinish(set);
        }

        public void AddDressItem(List<string> itemIds, Action<List<CocoDressItemModelSet>> onFinish)
        {
            var sets = new List<CocoDressItemModelSet>();
            if (itemIds != null)
            {
                foreach (var id in itemIds.ToArray())
                {
                    var set = Dress(id);
                    if (set != null) sets.Add(set);
                }
            }
            if (onFinish != null) onFinish(sets);
        }

        public void RemoveDressItem(string itemId, Action onFinish = null)
        {
            var set = GetDressItem(itemId);
            if (set != null) Undress(set);
            if (onFinish != null) onFinish();
        }

        public void RemoveDressItem(List<string> itemIds, Action onFinish = null)
        {
            if (itemIds != null)
            {
                foreach (var id in itemIds.ToArray())
                {
                    var set = GetDressItem(id);
                    if (set != null) Undress(set);
                }
            }
            if (onFinish != null) onFinish();
        }

        public bool ItemIsDressed(string itemId)
        {
            return GetDressItem(itemId) != null;
        }

        public CocoDressItemModelSet GetDressItem(string itemId)
        {
            return m_Items.Find(set => set.ItemHolder.id == itemId);
        }

        public List<CocoDressItemModelSet> GetDressItemsByCategory(string categoryId)
        {
            return m_Items.FindAll(set => set.ItemHolder.ParentHolder.id == categoryId);
        }

        public List<string> GetDressIdsByCategory(string categoryId)
        {
            return GetDressItemsByCategory(categoryId).ConvertAll(set => set.ItemHolder.id);
        }

        public List<string> GetAllDressIds()
        {
            return m_Items.ConvertAll(set => set.ItemHolder.id);
        }

        public void SetDressItemsActiveByCoverLayer(CocoDressCoverLayer layer, bool active)
        {
            if (active) m_HiddenLayers.Remove(layer);
            else m_HiddenLayers.Add(layer);
            foreach (var set in m_Items)
            {
                if (set.ItemHolder.ParentHolder.coverLayer == layer) set.IsActive = active;
            }
        }

        /// <summary>Binds the skinned renderers of an outside model to this role's bones (by bone name).</summary>
        public void RebindModelBone(GameObject model)
        {
            if (model == null) return;
            foreach (var smr in model.GetComponentsInChildren<SkinnedMeshRenderer>(true))
            {
                Transform[] bones = smr.bones;
                if (bones != null)
                {
                    for (int i = 0; i < bones.Length; i++)
                    {
                        Transform own = bones[i] == null ? null : m_Role.Body.FindBone(bones[i].name);
                        if (own != null) bones[i] = own;
                    }
                    smr.bones = bones;
                }
                smr.rootBone = m_Role.Body.RootBone;
            }
        }

        private CocoDressItemModelSet Dress(string itemId)
        {
            if (string.IsNullOrEmpty(itemId)) return null;
            var set = GetDressItem(itemId);
            if (set != null) return set;

            var holder = m_ConfigHolder.GetItemHolder(itemId);
            if (holder == null)
            {
                Debug.LogWarningFormat("CocoRoleDress [{0}]: dress item [{1}] is not in the config", m_Role.name, itemId);
                return null;
            }
            var category = holder.ParentHolder;
            foreach (var worn in m_Items.ToArray())
            {
                var wornCategory = worn.ItemHolder.ParentHolder;
                if (category.Excludes(wornCategory.id) || wornCategory.Excludes(category.id)) Undress(worn);
            }

            set = new CocoDressItemModelSet(holder);
            var renderers = new List<SkinnedMeshRenderer>();
            foreach (var model in holder.modelHolders)
            {
                string meshName = System.IO.Path.GetFileName(model.ResourcePath);
                renderers.Add(CocoRoleBody.CreateRenderer(meshName, model.subMeshCount, m_Role.Body.ModelRoot, m_Role.Body.RootBone));
            }
            set.ItemRenderers = renderers;
            set.IsActive = !m_HiddenLayers.Contains(category.coverLayer);
            m_Items.Add(set);
            return set;
        }

        private void Undress(CocoDressItemModelSet set)
        {
            m_Items.Remove(set);
            if (set.ItemRenderers == null) return;
            foreach (var smr in set.ItemRenderers)
            {
                if (smr != null) UnityEngine.Object.Destroy(smr.gameObject);
            }
        }
    }
}
