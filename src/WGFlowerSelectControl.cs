/*
 * A MonoBehaviour whose Start and Update are empty, so it does nothing at runtime.
 */
using UnityEngine;

public class WGFlowerSelectControl : MonoBehaviour
{
	void Start () {
		
	}
	
	void Update () {
		
	}
}
