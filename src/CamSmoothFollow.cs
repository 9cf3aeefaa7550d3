using UnityEngine;

/// <summary>
/// Race camera: stays distance behind and height above the player car, turned to
/// wantedRotationAngle, and looks at the car.
/// </summary>
public class CamSmoothFollow : MonoBehaviour
{
    public static CamSmoothFollow instance;

    public Transform target;
    public float distance = 9.3f;
    public float height = 5.8f;
    public float wantedRotationAngle;
    [HideInInspector]
    public Vector3 myLastPos;

    private void Awake()
    {
        instance = this;
    }

    private void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        var behind = Quaternion.Euler(0, wantedRotationAngle, 0) * Vector3.forward * distance;
        transform.position = target.position - behind + Vector3.up * height;
        transform.LookAt(target);
        myLastPos = transform.localPosition;
    }
}
