/*
 * Swaps the eyebrow mesh of a role when an eyebrow item is chosen. Item 9 takes the mesh from
 * "model/boy_brow_009", and any other eyebrow index takes it from the basic boy brow model. Other
 * categories, or a role without an eyebrow renderer, are left alone.
 */
using ZenmeNia;
using Game.Dressup;
using UnityEngine;

namespace Game.Makeup
{
    public class MakeupTools
    {
        public void CheckBrow(MakeupRoleItemData itemData, TallenorRoleEntity role)
        {
            if (itemData.category != GameMakeupCategory.Eyebrow)
            {
                return;
            }

            if (itemData.index == 9)
            {
                SkinnedMeshRenderer mesh = role.Body.GetRenderer(TallenorRoleRendererID.EyeBrow);
                if (mesh == null)
                {
                    return;
                }
                string path = "model/boy_brow_009";
                // The prefab is only loaded, not instantiated. Only its sharedMesh is assigned, so
                // the role's renderer keeps its own materials.
                GameObject go = Resources.Load<GameObject>(path);
                SkinnedMeshRenderer original = go.GetComponentInChildren<SkinnedMeshRenderer>();
                mesh.sharedMesh = original.sharedMesh;
            }
            else
            {
                SkinnedMeshRenderer mesh = role.Body.GetRenderer(TallenorRoleRendererID.EyeBrow);
                if (mesh == null)
                {
                    return;
                }
                string path = "Role/basic/boy/models/boy_brow";
                GameObject go = Resources.Load<GameObject>(path);
                SkinnedMeshRenderer original = go.GetComponentInChildren<SkinnedMeshRenderer>();
                mesh.sharedMesh = original.sharedMesh;
            }
        }
    }
}
