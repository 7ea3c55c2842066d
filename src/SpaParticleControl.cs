/*
 * Places and drives the spa particle effects from screen positions. Start registers this component
 * in SpaData so buttons can reach it, and reads the Camera on the same GameObject. Each Show
 * method converts a screen point to world space at a fixed depth before moving its emitter.
 */
using UnityEngine;

public class SpaParticleControl : MonoBehaviour {

    [SerializeField] private ParticleSystem m_pimple;
    [SerializeField] private ParticleSystem m_Steam;
    [SerializeField] private ParticleSystem m_Perfume;
    private Camera m_Camera;

    /// <summary>
    /// Set while the steam is playing, so repeated ShowSteam calls only move the emitter.
    /// </summary>
    private bool InShowSteam;

	/// <summary>
	/// Requires a Camera on this object; the screen-to-world conversions below use it.
	/// </summary>
	void Start () {
        SpaData.Instance.m_Particle = this;
        m_Camera = GetComponent<Camera>();
	}

    public void ShowPimple(Vector3 screenPos) {
        var tPos = screenPos;
        // For ScreenToWorldPoint, z is the distance in front of the camera: 3.2 units for the
        // pimple effect, 1 unit for steam and perfume.
        tPos.z = 3.2f;
        m_pimple.transform.position = m_Camera.ScreenToWorldPoint(tPos);
        m_pimple.Play();
    }

    public void ShowSteam(Vector3 screenPos) {
        var tPos = screenPos;
        tPos.z = 1;
        m_Steam.transform.position = m_Camera.ScreenToWorldPoint(tPos);
        // ShowSteam is called on every drag move, so Play runs only on the first call until
        // HideSteam clears the flag.
        if (!InShowSteam) {
            InShowSteam = true;
            m_Steam.Play();
        }
    }

    public void HideSteam() {
        m_Steam.Stop();
        InShowSteam = false;
    }

    public void ShowPerfume(Vector3 screenPos) {
        var tPos = screenPos;
        tPos.z = 1;
        m_Perfume.transform.position = m_Camera.ScreenToWorldPoint(tPos);
        // Checks the system's own isPlaying instead of a flag, so following calls only reposition
        // the emitter.
        if (!m_Perfume.isPlaying)
        {
            m_Perfume.Play();
        }
    }

    public void HidePerfume() {
        m_Perfume.Stop();
    }

}
