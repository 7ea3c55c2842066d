using UnityEngine;

/// <summary>Spins the object about its local axis at speed degrees a second while enabled.</summary>
public class CCRotate : MonoBehaviour
{
    public float speed = 12f;
    public Vector3 axis = Vector3.up;

    private void Update()
    {
        transform.Rotate(axis * (speed * Time.deltaTime));
    }
}
