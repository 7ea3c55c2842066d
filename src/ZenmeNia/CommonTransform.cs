using UnityEngine;

namespace ZenmeNia
{
    /// <summary>Transform helpers shared by the scenes.</summary>
    public static class CommonTransform
    {
        /// <summary>Puts the transform back at its parent's origin: no offset, no rotation, unit scale.</summary>
        public static void SetTransformZero(Transform trans)
        {
            if (trans == null) return;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
        }
    }
}
