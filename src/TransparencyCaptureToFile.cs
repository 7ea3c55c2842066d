/*
 * Pressing C, or using the Play context menu, saves a screenshot under category, named by the
 * current tick count.
 */
using UnityEngine;
using System.Collections;
using System;

public class TransparencyCaptureToFile : MonoBehaviour 
{
	[SerializeField]
	string category = "capture";

	public IEnumerator capture()
	{
		// Waits until the frame has finished rendering before capturing.
		yield return new WaitForEndOfFrame();
		string fileName = string.Format("{0}.png",DateTime.Now.Ticks.ToString());
		zzTransparencyCapture.captureScreenshot(category, fileName);
	}

	public void Update()
	{
		if (Input.GetKeyDown (KeyCode.C))
			StartCoroutine (capture ());
	}

	[ContextMenu("Play")]
	public void Play()
	{
		StartCoroutine (capture ());
	}
}
