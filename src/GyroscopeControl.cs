/*
 * Tilts the object around the local rotation it had at Start, following the device gyroscope. Each
 * fixed step adds a gyro-driven amount to an accumulated offset, clamps it to plus or minus
 * offsetAngleX/Y degrees, and applies it on top of that starting rotation.
 */
using UnityEngine;

public class GyroscopeControl : MonoBehaviour
{
    [HeaderAttribute("Offset Info")]
    [SerializeField] private float _speed = 10f;
    [SerializeField] private float offsetAngleX = 2.5f;
    [SerializeField] private float offsetAngleY = 2.5f;

    private Vector3 _idleRotate;
    private Vector3 _offset;

    private void Start()
    {
        // Captured once, so the offset is always added to the same starting rotation rather than
        // compounding.
        _idleRotate = transform.localEulerAngles;

        Input.gyro.enabled = true;
        Input.gyro.updateInterval = 0.05f;

        _offset = Vector3.zero;
    }

    [SerializeField] private bool UseAccleration;
    
    private void FixedUpdate()
    {
        if(Input.gyro.enabled)
        {
            Vector2 screenAccleration = GetScreenAccleration();
        
            _offset.x += _speed * screenAccleration.x * Time.fixedDeltaTime;
            _offset.y += _speed * screenAccleration.y * Time.fixedDeltaTime;
            
            // Clamping on every step keeps the accumulated offset from growing past the limits
            // while the device stays tilted.
            _offset = LimitOffset();
            transform.localEulerAngles = _idleRotate + _offset;
        }
    }

    private Vector3 LimitOffset()
    {
        var offsetX = _offset.x;
        var offsetY = _offset.y;

        // Example: offsetX -3.1 with a limit of 2.5 gives -1 * min(3.1, 2.5) = -2.5; an offset of
        // 0 stays 0 because min(0, limit) is 0.
        offsetX = Mathf.Sign(offsetX) * Mathf.Min(Mathf.Abs(offsetX), offsetAngleX);
        offsetY = Mathf.Sign(offsetY) * Mathf.Min(Mathf.Abs(offsetY), offsetAngleY);

        return new Vector3(offsetX, offsetY, 0);
    }

    private Vector2 GetScreenAccleration()
    {
        // Attitude y drives the x offset and attitude x the y offset. The proportional branch
        // scales the speed by the attitude components; the other uses only their sign, so the
        // offset moves at a constant _speed degrees per second, e.g. 0.2 per 0.02 s step, until
        // clamped.
        if(UseAccleration)
            return new Vector2(-Input.gyro.attitude.y, -Input.gyro.attitude.x);
        else
            return new Vector2(-Mathf.Sign(Input.gyro.attitude.y), -Mathf.Sign(Input.gyro.attitude.x));
    }
}
