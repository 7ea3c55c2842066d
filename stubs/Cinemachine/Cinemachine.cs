// Stands in for Unity's Cinemachine package (namespace Cinemachine): virtual cameras with a priority, and the
// brain on the real camera, which each LateUpdate follows the live virtual camera (the active one with the
// highest priority; on a tie the one enabled last), blending to a newly chosen one over m_DefaultBlend.m_Time,
// and gives the camera the live virtual camera's lens (m_Lens).
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public struct CinemachineBlendDefinition
    {
        public enum Style { Cut, EaseInOut, Linear = 6 }
        public Style m_Style;
        public float m_Time;
        public CinemachineBlendDefinition(Style style, float time) { m_Style = style; m_Time = time; }
    }

    /// <summary>A virtual camera's lens, given to the real camera while that virtual camera is live.</summary>
    public struct LensSettings
    {
        public float FieldOfView;
        public float OrthographicSize;
        public float NearClipPlane;
        public float FarClipPlane;
        public float Dutch;

        public static LensSettings Default { get { return new LensSettings(40f, 10f, 0.1f, 5000f, 0f); } }

        public LensSettings(float fieldOfView, float orthographicSize, float nearClipPlane, float farClipPlane, float dutch)
        {
            FieldOfView = fieldOfView; OrthographicSize = orthographicSize;
            NearClipPlane = nearClipPlane; FarClipPlane = farClipPlane; Dutch = dutch;
        }
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        internal static readonly List<CinemachineVirtualCameraBase> s_Enabled = new List<CinemachineVirtualCameraBase>();
        public int m_Priority = 10;
        public int Priority { get { return m_Priority; } set { m_Priority = value; } }

        protected virtual void OnEnable() { s_Enabled.Remove(this); s_Enabled.Add(this); }
        protected virtual void OnDisable() { s_Enabled.Remove(this); }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public LensSettings m_Lens = LensSettings.Default;
    }

    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.EaseInOut, 2f);

        /// <summary>The virtual camera the brain follows.</summary>
        public CinemachineVirtualCameraBase ActiveVirtualCamera { get; private set; }

        float m_BlendLeft;
        Vector3 m_FromPos;
        Quaternion m_FromRot;

        void LateUpdate()
        {
            CinemachineVirtualCameraBase live = null;
            CinemachineVirtualCameraBase.s_Enabled.RemoveAll(c => c == null);
            foreach (var c in CinemachineVirtualCameraBase.s_Enabled)
                if (c.isActiveAndEnabled && (live == null || c.m_Priority >= live.m_Priority)) live = c;
            if (live == null) return;
            if (live != ActiveVirtualCamera)
            {
                bool cut = ActiveVirtualCamera == null || m_DefaultBlend.m_Style == CinemachineBlendDefinition.Style.Cut || m_DefaultBlend.m_Time <= 0f;
                ActiveVirtualCamera = live;
                // In this stub the blend starts from the real camera's pose, frozen at the switch;
                // Cinemachine blends from the outgoing virtual camera's state, which keeps
                // updating during the blend.
                m_FromPos = transform.position;
                m_FromRot = transform.rotation;
                m_BlendLeft = cut ? 0f : m_DefaultBlend.m_Time;
            }
            else if (m_BlendLeft > 0f)
                m_BlendLeft = Mathf.Max(0f, m_BlendLeft - Time.deltaTime);
            Transform target = live.transform;
            // Here the lens switches at once and Dutch is never applied; Cinemachine blends the
            // lens during a blend and applies Dutch as a roll of the camera.
            ApplyLens(live as CinemachineVirtualCamera);
            if (m_BlendLeft <= 0f)
            {
                transform.position = target.position;
                transform.rotation = target.rotation;
                return;
            }
            float t = 1f - m_BlendLeft / m_DefaultBlend.m_Time;
            if (m_DefaultBlend.m_Style != CinemachineBlendDefinition.Style.Linear) t = t * t * (3f - 2f * t);
            transform.position = Vector3.Lerp(m_FromPos, target.position, t);
            transform.rotation = Quaternion.Slerp(m_FromRot, target.rotation, t);
        }

        void ApplyLens(CinemachineVirtualCamera live)
        {
            Camera cam = GetComponent<Camera>();
            if (live == null || cam == null) return;
            cam.fieldOfView = live.m_Lens.FieldOfView;
            cam.orthographicSize = live.m_Lens.OrthographicSize;
            cam.nearClipPlane = live.m_Lens.NearClipPlane;
            cam.farClipPlane = live.m_Lens.FarClipPlane;
        }
    }
}
