/*
 * Tracks the first touch's per-frame movement in screen pixels in the static _mouseDelta, and on
 * Awake caps the frame rate at 60, caches the screen size and moves the main camera back by up to
 * 0.5 on taller screens. DeltaOn360Clamped turns that delta into degrees, one screen width
 * equalling 360, clamped to ±9 per axis with y inverted.
 */
using UnityEngine;

public class Manager_PlayerInput : MonoBehaviour
{
    private static float anglefullSize = 360.0f;

    public Vector3 _previousMouse;
    public static Vector3 _mouseDelta;
    public static float _globalAddZ;

    private static float screenX;
    private static float screenY;
    private static float screenRatio;

    private Vector2 _previousVec;
    private float _previousAngle;


    void Awake()
    {
        Application.targetFrameRate = 60;
        screenX = Screen.width;
        screenY = Screen.height;
        screenRatio = (float)Screen.height / Screen.width;
        AdaptCameraZ();
        Debug.Log(string.Format("ScreenSize is {0}, ScreenRatio is {1}", screenX, screenRatio));
    }
    void AdaptCameraZ()
    {
        // Ratios of 1.77 or less add nothing and 2.16 or more give -0.5; e.g. 1.965 gives about
        // -0.25.
        float transZ = Mathf.InverseLerp(1.77f, 2.16f, screenRatio) * -0.5f;
        _globalAddZ = transZ;
        GameObject toTrans = Camera.main.gameObject;
        toTrans.transform.localPosition = toTrans.transform.localPosition + new Vector3(0, 0, transZ);
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            // A new touch resets the delta so the jump from the previous touch's position is not
            // counted.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                _mouseDelta = Vector3.zero;
                _previousMouse = Input.GetTouch(0).position;
                return;
            }

            // Stationary touches also recompute, giving a delta near zero.
            if ((Input.GetTouch(0).phase == TouchPhase.Moved) || (Input.GetTouch(0).phase == TouchPhase.Stationary))
            {
                _mouseDelta = (Vector3)Input.GetTouch(0).position - _previousMouse;
                _previousMouse = Input.GetTouch(0).position;
                return;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                _mouseDelta = Vector3.zero;
                return;
            }
        }
        else
        {
            // No touch means no movement this frame.
            _mouseDelta = Vector3.zero;
        }

    }

    public static Vector3 DeltaOn360Clamped()
    {
        // Both axes scale by screen width: on a 1080-wide screen 20 px becomes about 6.7 degrees,
        // and 40 px clamps to 9.
        return new Vector3(Mathf.Clamp(_mouseDelta.x * (anglefullSize / screenX), -9.0f, 9.0f), -Mathf.Clamp(_mouseDelta.y * (anglefullSize / screenX), -9.0f, 9.0f), 0);
    }
    public static float DeltaAngular()
    {
        float currentSpeed = Mathf.Clamp(0, 5, 30);
        float speedFactorForFactor = Mathf.InverseLerp(5, 30, currentSpeed) *5.5f + 1.3f;
        return Mathf.Clamp(0.0f * speedFactorForFactor, -9.0f, 9.0f);
    }

}
