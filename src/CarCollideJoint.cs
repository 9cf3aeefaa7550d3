/*
 * Lets a car held by a HingeJoint break free when it hits something. Hitting the Car layer frees
 * it and sets its velocity to its own speed along its forward direction. Hitting MobLayer frees it
 * without changing velocity. Freeing also removes the MobCar's target object, marks the car as no
 * longer alive and turns off its light.
 */
using UnityEngine;

public class CarCollideJoint : MonoBehaviour {
    void Start () {
    }
    
    /// <summary>
    /// Adds a context menu entry in the Unity editor to trigger the same detach.
    /// </summary>
    [ContextMenu("detach phys")]
    public void Detach() {
        DetachFromJoint();
    }
    
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Car")) {
            DetachFromJoint(collision.gameObject);
        } else if (collision.gameObject.layer == LayerMask.NameToLayer("MobLayer")) {
            DetachFromJoint();
        }
    }
    
    void DetachFromJoint(GameObject other = null) {
        HingeJoint joint = GetComponent<HingeJoint>();
        
        // Returns without doing anything when there is no HingeJoint to remove.
        if (joint == null) {
            return;
        }
        
        joint.breakForce = 0;
        Destroy(joint);
        
        MobCar carControll = GetComponent<MobCar>();
        
        if (carControll != null && carControll.target != null) {
			Destroy (carControll.target.gameObject);
			carControll.target = null;
		}
        
        // Only a hit from the Car layer passes other, so only that case sets the velocity.
        if (other != null && carControll != null) {
            var v = carControll.transform.forward * carControll.m_speed;
			rigidbody.velocity = v;
		}
        
        if (carControll != null) {
            carControll.isAlive = false;
            carControll.disableLight();
        }
    }
}
