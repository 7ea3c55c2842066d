/*
 * Every frame, after updates, turns the object to face one fixed world point.
 */
using UnityEngine;

public class GameImageLookAtCamera : MonoBehaviour
{
    /// <summary>
    /// LookAt treats this as a world position, not as a direction.
    /// </summary>
    private readonly Vector3 _dir = new Vector3(0,0,-100);

    private void LateUpdate()
    {
        transform.LookAt(_dir);
    }
}
