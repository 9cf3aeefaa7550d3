using UnityEngine;

/// <summary>
/// Garage camera: orbits the car at distance, at the angles x (round) and y (up).
/// </summary>
public class cameraOrbitGarage : MonoBehaviour
{
    public Transform target;
    public float distance = 23;
    public float x;
    public float y = 15;

    private void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        var rotation = Quaternion.Euler(y, x, 0);
        transform.rotation = rotation;
        transform.position = target.position - rotation * Vector3.forward * distance;
    }
}
