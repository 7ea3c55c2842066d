/*
 * Each frame, places this object over _flowerPos by mapping its world position through the main
 * camera's viewport into the canvas camera's world space.
 */
using UnityEngine;

public class TipsPos : MonoBehaviour
{
    [SerializeField]
    private Transform _flowerPos;
    private Camera mainCamera;
    private Camera renderCamera;
    private void Start()
    {
        mainCamera = Camera.main;
        renderCamera = GetComponentInParent<Canvas>().worldCamera;
    }
    private void Update()
    {
        this.transform.position = SwitchPosition();
    }
    private Vector3 SwitchPosition()
    {
        Vector3 result = mainCamera.WorldToViewportPoint(_flowerPos.position);
        result = renderCamera.ViewportToWorldPoint(result);
        
        // Z is forced to 0 instead of keeping the depth produced by the conversion.
        return new Vector3(result.x, result.y, 0);
    }
}
