/*
 * Makes a camera follow a rig driven by an Animator. Init finds the rig's "camera" and
 * "cameratarget" children, and while the play flag is set, Update moves the camera to the first
 * and aims it at the second. Stop switches the Animator to a state named "empty".
 */
using UnityEngine;

using Game;
using ZenmeNia;

public class CameraFollow : MonoBehaviour {
	[SerializeField]
	private Animator camAnim;
	private Transform camMove;
	private Transform camFocus;
	[SerializeField]
	private Camera m_MainCamera;
	private bool m_Inited;
	private bool m_InPLay;
	
	private void Start()
	{

		Init ();
	}

	public void Init()
	{
		if (m_Inited) {
			return;
		}
		m_Inited = true;
		
		camMove = camAnim.transform.Find ("camera");
		camFocus = camAnim.transform.Find ("cameratarget");
		if (m_MainCamera == null) {
			m_MainCamera = Camera.main;
		}
	}

	public void SetCamera(Camera camera)
	{
		m_MainCamera = camera;
	}

	public void Play(string name, float normalizedTime = 0f)
	{
		camAnim.Play (name, 0, normalizedTime);
		m_InPLay = true;
	}

	public void Stop()
	{
		m_InPLay = false;
		camAnim.Play ("empty");
	}

	public void Sample(float percent, string aniName, bool normalized)
	{
		// The flag is raised only around the direct Update call, so the camera moves to the
		// sampled pose once and does not keep following.
		m_InPLay = true;
		TallenorAnimationExtensions.Sample (camAnim, percent, aniName, normalized);
		Update ();
		m_InPLay = false;
	}

	private void Update ()
	{
		if (m_InPLay) {
			m_MainCamera.transform.position = camMove.position;
			m_MainCamera.transform.LookAt (camFocus);
		}
	}
}
