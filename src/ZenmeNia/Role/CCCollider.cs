using UnityEngine;

/// <summary>Hits of a screen point (the touch, when none is given) on one collider.</summary>
public static class CCCollider
{
    public static RaycastHit GetColliderHit(Collider collider, Vector3 screenPos)
    {
        return GetColliderHit(collider, screenPos, Camera.main);
    }

    public static RaycastHit GetColliderHit(Collider collider, Vector3 screenPos, Camera camera)
    {
        RaycastHit hit = default(RaycastHit);
        if (collider == null || camera == null) return hit;
        collider.Raycast(camera.ScreenPointToRay(screenPos), out hit, float.MaxValue);
        return hit;
    }

    public static bool IsTouchCollider(Camera camera, Collider collider)
    {
        return IsTouchCollider(camera, collider, Input.mousePosition);
    }

    public static bool IsTouchCollider(Camera camera, Collider collider, Vector3 screenPos)
    {
        if (camera == null || collider == null) return false;
        RaycastHit hit;
        return collider.Raycast(camera.ScreenPointToRay(screenPos), out hit, float.MaxValue);
    }
}

namespace ZenmeNia
{
    /// <summary>The short flash on a dress item's renderer when it is put on; it removes itself when done.</summary>
    public class CocoSkinnedMeshEffect : MonoBehaviour
    {
        public const float DURATION = 0.5f;

        public float Elapsed { get; private set; }

        public static CocoSkinnedMeshEffect Create(SkinnedMeshRenderer target)
        {
            if (target == null) return null;
            var effect = target.gameObject.AddComponent<CocoSkinnedMeshEffect>();
            return effect;
        }

        private void Update()
        {
            Elapsed += Time.deltaTime;
            if (Elapsed >= DURATION) Destroy(this);
        }
    }
}
