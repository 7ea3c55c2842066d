/*
 * Copies m_Follow's world position onto this object every frame and leaves its rotation alone.
 */
using UnityEngine;

public class WGRotateFollow : MonoBehaviour
{
    [SerializeField]
    private Transform m_Follow = null;
	void Update () {
        transform.position = m_Follow.position;
	}
}
