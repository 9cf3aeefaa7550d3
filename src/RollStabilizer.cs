/*
 * Keeps a rigidbody upright. Each physics step it predicts the body's up direction a little ahead
 * along its current spin, then applies torque toward world up.
 */
using UnityEngine;

public class RollStabilizer : MonoBehaviour {
    public float stability = 0.3f; 						//between 0.0 and 1.0
    public float speed = 2.0f; // rotation speed
    void FixedUpdate()
    {
        // Lead angle in degrees is |ω| × 57.3 × stability / speed. For example, 1 rad/s with the
        // defaults gives about 8.6 degrees.
        Quaternion lean = Quaternion.AngleAxis(rigidbody.angularVelocity.magnitude * 180 / Mathf.PI * stability / speed, rigidbody.angularVelocity);
        Vector3 upward = lean * transform.up;
        
        Vector3 torqueToBeAdded = Vector3.Cross(upward, Vector3.up);
        // The cross product grows with the sine of the tilt, and speed squared scales how strong
        // the correction is.
        rigidbody.AddTorque(torqueToBeAdded * speed * speed);
    }
}
