using UnityEngine;

namespace ZenmeNia
{
    /// <summary>Creates roles from the asset config and keeps the role the scene works on (CurRole).</summary>
    public class CocoRoleControl
    {
        [Inject]
        public CocoAssetControl AssetControl { get; set; }

        public CocoRoleEntity CurRole { get; set; }

        private CocoAssetConfigHolder ConfigHolder
        {
            get
            {
                if (AssetControl == null) AssetControl = CocoRoot.GetInstance<CocoAssetControl>();
                return AssetControl.ConfigHolder;
            }
        }

        /// <summary>
        /// A new role of the config id, named roleName, placed at the origin of parent. It wears the
        /// config's default items unless dressDefaultItems is false. Null if the id is not configured.
        /// </summary>
        public CocoRoleEntity CreateTempRole(string configId, string roleName, Transform parent, bool dressDefaultItems = true)
        {
            var configHolder = ConfigHolder;
            var config = configHolder.GetRoleHolder(configId);
            if (config == null)
            {
                Debug.LogErrorFormat("CocoRoleControl: role [{0}] is not in the asset config", configId);
                return null;
            }
            var go = new GameObject(string.IsNullOrEmpty(roleName) ? configId : roleName);
            CocoLoad.SetParent(go.transform, parent, CocoLoad.TransStayOption.Non);
            var role = go.AddComponent<CocoRoleEntity>();
            role.Init(config, configHolder);
            if (dressDefaultItems) role.Dress.AddDressItem(config.defaultItemIds, null);
            return role;
        }
    }
}
