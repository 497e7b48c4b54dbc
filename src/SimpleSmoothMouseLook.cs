using UnityEngine;
using System.Collections;

[AddComponentMenu("Camera/Simple Smooth Mouse Look ")]
public class SimpleSmoothMouseLook : MonoBehaviour
{
    public Vector2 clampInDegrees = new Vector2(360, 180);
    public Vector2 sensitivity = new Vector2(2, 2);
    public Vector2 smoothing = new Vector2(3, 3);

    private const float FIRE_RATE = 0.5f; // 2 shots per sec

    private bool canFire = true;

    private Vector2 _mouseAbsolute;
    private Vector2 _smoothMouse;

    public Vector2 targetDirection;
    public Vector2 targetCharacterDirection;
    public Bullet bulletPrefab;
    private bool missFrame = false;

    void Start()
    {
        // Set target direction to the camera's initial orientation.
        targetDirection = transform.localRotation.eulerAngles;
    }


    void Update()
    {

        if (Input.GetMouseButton(0) && canFire)
        {
            bulletPrefab.Spawn(transform.position, transform.rotation);

            missFrame = true;
            canFire = false;
            StartCoroutine("enableFire");
        }

        // Allow the script to clamp based on a desired target value.
        Quaternion targetOrientation = Quaternion.Euler(targetDirection);
        Quaternion targetCharacterOrientation = Quaternion.Euler(targetCharacterDirection);

        // Get raw mouse input for a cleaner reading on more sensitive mice.
        Vector2 mouseDelta = new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));

        // Scale input against the sensitivity setting and multiply that against the smoothing value.
        mouseDelta = Vector2.Scale(mouseDelta, new Vector2(sensitivity.x * smoothing.x, sensitivity.y * smoothing.y));

        // Interpolate mouse movement over time to apply smoothing delta.
        _smoothMouse.x = Mathf.Lerp(_smoothMouse.x, mouseDelta.x, 1f / smoothing.x);
        _smoothMouse.y = Mathf.Lerp(_smoothMouse.y, mouseDelta.y, 1f / smoothing.y);

        // Find the absolute mouse movement value from point zero.
        _mouseAbsolute += _smoothMouse;

        if (clampInDegrees.x < 360)
            _mouseAbsolute.x = Mathf.Clamp(_mouseAbsolute.x, -clampInDegrees.x * 0.5f, clampInDegrees.x * 0.5f);

        if (clampInDegrees.y < 360)
            _mouseAbsolute.y = Mathf.Clamp(_mouseAbsolute.y, -clampInDegrees.y * 0.5f, clampInDegrees.y * 0.5f);

        // Wrap the rotation around the target direction.
        // Set the local rotation of this object to an aggregate of mouselook and target orientations.
        var xRotation = Quaternion.AngleAxis(-_mouseAbsolute.y, targetOrientation * Vector3.right);
        if (!missFrame)
            transform.localRotation = xRotation;

        if (!missFrame)
            transform.localRotation *= targetOrientation;
        var yRotation = Quaternion.AngleAxis(_mouseAbsolute.x, transform.InverseTransformDirection(Vector3.up));
        if (!missFrame)
            transform.localRotation *= yRotation;
        missFrame = false;
    }

    // After a kill the guns hold fire for one fire interval.
    public void SlowThenStopGuns()
    {
        canFire = false;
        StopCoroutine("enableFire");
        StartCoroutine("enableFire");
    }

    private IEnumerator enableFire()
    {
        yield return new WaitForSeconds(FIRE_RATE);
        canFire = true;
    }
}
