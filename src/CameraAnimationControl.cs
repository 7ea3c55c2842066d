/*
 * Drives a camera from an animated rig. A legacy Animation moves the child transforms "camera" and
 * "cameratarget", and the real camera is moved onto the first and turned to look at the second.
 * Create instantiates the prefab and calls Init, which finds those children and takes the camera.
 * Play or WaitForPlay set the play flag, so Update follows the rig every frame until Stop clears
 * the flag. Sample poses the rig at one point in a clip and moves the camera once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Game;
using ZenmeNia;

public class CameraAnimationControl : MonoBehaviour {
	[SerializeField]
	private Animator camAnim;
	private Transform camMove;
	private Transform camFocus;
	[SerializeField]
	private Camera m_MainCamera;

	private bool m_Inited = false;
	private Animation m_Animation;
	private bool m_InPLay;

	public static CameraAnimationControl Create(string path, Camera camera, Transform parent)
	{
		Debug.LogError("CameraAnimationControl path = " + path);
		var instObj = TallenorLoad.InstantiateOrCreate<CameraAnimationControl>(path, parent, TallenorLoad.TransStayOption.Non);
		instObj.Init (camera);

		return instObj;
	}

	private void Start()
	{
		if (m_MainCamera == null) {
			m_MainCamera = Camera.main;
		}
	}

	public void Init(Camera camera)
	{
		// Init runs only once, so later calls keep the first camera and the child transforms found
		// the first time.
		if (m_Inited) {
			return;
		}
		m_Inited = true;
		
		camMove = transform.Find ("camera");
		camFocus = transform.Find ("cameratarget");
		m_Animation = GetComponent<Animation> ();
		if (m_Animation != null) {
			// Stops the clip from starting when the object is enabled, so motion begins only with
			// Play.
			m_Animation.playAutomatically = false;
		}
		m_MainCamera = camera;
	}

	public void Play()
	{
		if (m_Animation == null) {
			return;
		}
		
		m_Animation.Play ();
		m_InPLay = true;
	}

	public IEnumerator WaitForPlay()
	{
		m_InPLay = true;
		yield return TallenorAnimationExtensions.WaitForPlay (m_Animation, m_Animation.clip.name, true, null);
	}

	public void Stop()
	{
		if (m_Animation == null) {
			return;
		}
		m_InPLay = false;
		m_Animation.Stop ();
	}

	private void Update ()
	{
		if (m_InPLay) {
			m_MainCamera.transform.position = camMove.position;
			m_MainCamera.transform.LookAt (camFocus);
		}
	}

	public void UpdatePosition()
	{
		if (m_MainCamera == null || camMove == null || camFocus == null) {
			return;
		}
		m_MainCamera.transform.position = camMove.position;
		m_MainCamera.transform.LookAt (camFocus);
	}

	public void Sample(string animationName, float normalizedTime)
	{
		TallenorAnimationExtensions.Sample (m_Animation, normalizedTime, animationName, true);
		m_MainCamera.transform.position = camMove.position;
		m_MainCamera.transform.LookAt (camFocus);
	}
}
