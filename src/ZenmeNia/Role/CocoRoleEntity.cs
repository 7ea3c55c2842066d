using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
    public enum CocoRoleBoneID
    {
        Root,
        Head,
        Hand_Right,
    }

    public enum CocoRoleRendererID
    {
        Body,
        Head,
        EyeBall,
        Eyelash,
        EyeBrow,
    }

    /// <summary>
    /// A role in the scene. Its object holds: "model" (the Animator, the body renderers, the dress
    /// item renderers and the bones under "Bip001") and "shadow".
    /// </summary>
    public class CocoRoleEntity : MonoBehaviour
    {
        public CocoRoleBody Body { get; private set; }
        public CocoRoleDress Dress { get; private set; }
        public CCCharacterAnimation Animation { get; private set; }
        public CocoRoleShadow Shadow { get; private set; }

        /// <summary>Builds the role's parts; the role control calls it once, right after adding the entity.</summary>
        public void Init(CocoRoleConfigHolder config, CocoAssetConfigHolder configHolder)
        {
            var model = new GameObject("model");
            model.transform.SetParent(transform, false);
            Body = new CocoRoleBody(model.transform);
            Dress = new CocoRoleDress(this, configHolder);
            Animation = gameObject.AddComponent<CCCharacterAnimation>();
            Animation.animator = model.AddComponent<Animator>();
            var shadow = new GameObject("shadow");
            shadow.transform.SetParent(transform, false);
            Shadow = shadow.AddComponent<CocoRoleShadow>();
        }
    }

    /// <summary>The body renderers and bones of a role.</summary>
    public class CocoRoleBody
    {
        private readonly Dictionary<CocoRoleRendererID, SkinnedMeshRenderer> m_Renderers = new Dictionary<CocoRoleRendererID, SkinnedMeshRenderer>();
        private readonly Dictionary<CocoRoleBoneID, Transform> m_Bones = new Dictionary<CocoRoleBoneID, Transform>();

        public Transform ModelRoot { get; private set; }
        public Transform RootBone { get { return m_Bones[CocoRoleBoneID.Root]; } }

        public CocoRoleBody(Transform modelRoot)
        {
            ModelRoot = modelRoot;
            var root = new GameObject("Bip001").transform;
            root.SetParent(modelRoot, false);
            m_Bones[CocoRoleBoneID.Root] = root;
            foreach (CocoRoleBoneID id in Enum.GetValues(typeof(CocoRoleBoneID)))
            {
                if (id == CocoRoleBoneID.Root) continue;
                var bone = new GameObject(id.ToString()).transform;
                bone.SetParent(root, false);
                m_Bones[id] = bone;
            }
            foreach (CocoRoleRendererID id in Enum.GetValues(typeof(CocoRoleRendererID)))
            {
                m_Renderers[id] = CreateRenderer(id.ToString(), 1, modelRoot, root);
            }
        }

        /// <summary>A skinned renderer on its own object, with a mesh of that name and one material per sub-mesh.</summary>
        public static SkinnedMeshRenderer CreateRenderer(string meshName, int subMeshCount, Transform parent, Transform rootBone)
        {
            var go = new GameObject(meshName);
            go.transform.SetParent(parent, false);
            var smr = go.AddComponent<SkinnedMeshRenderer>();
            var mesh = new Mesh();
            mesh.name = meshName;
            mesh.subMeshCount = Math.Max(1, subMeshCount);
            smr.sharedMesh = mesh;
            var mats = new Material[mesh.subMeshCount];
            for (int i = 0; i < mats.Length; i++)
            {
                mats[i] = new Material(Shader.Find("Standard"));
                mats[i].name = meshName;
            }
            smr.sharedMaterials = mats;
            smr.rootBone = rootBone;
            return smr;
        }

        public SkinnedMeshRenderer GetRenderer(CocoRoleRendererID id)
        {
            SkinnedMeshRenderer smr;
            return m_Renderers.TryGetValue(id, out smr) ? smr : null;
        }

        public Transform GetBone(CocoRoleBoneID id)
        {
            Transform bone;
            return m_Bones.TryGetValue(id, out bone) ? bone : null;
        }

        public Transform FindBone(string boneName)
        {
            foreach (var bone in m_Bones.Values)
                if (bone.name == boneName) return bone;
            return null;
        }
    }

    /// <summary>The role's shadow: it follows the role, with its height held at FollowFreezeY once enabled.</summary>
    public class CocoRoleShadow : MonoBehaviour
    {
        public float FollowFreezeY { get; private set; }
        public bool IsFollowFreezeY { get; private set; }

        public void EnableFollowFreezeY(float y)
        {
            FollowFreezeY = y;
            IsFollowFreezeY = true;
            LateUpdate();
        }

        private void LateUpdate()
        {
            if (!IsFollowFreezeY || transform.parent == null) return;
            Vector3 pos = transform.parent.position;
            transform.position = new Vector3(pos.x, FollowFreezeY, pos.z);
        }
    }
}
