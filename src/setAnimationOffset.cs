/*
 * Passes this object's animated local movement on to a camera follower: each LateUpdate, the
 * offset from the starting local position, scaled by amplitude, is added to the subject's last
 * position. The static instance lets PlayerControl set amplitude from speed.
 */
using UnityEngine;

public class setAnimationOffset : MonoBehaviour {
	public static setAnimationOffset instance;
	
	public CamSmoothFollow subject;
	public float amplitude = 1;
	public float speed = 1;
	
	public string animationName;
	
	Vector3 initialPosition;
	AnimationState animationState;
	
	// Use this for initialization
	void Start () {
		instance = this;
		initialPosition = transform.localPosition;
		animationState = animation[animationName];
		animationState.speed = speed;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		
		
		Vector3 itemOffset = -(initialPosition - transform.localPosition) * amplitude;
		subject.transform.localPosition = subject.myLastPos + itemOffset;
		
	}
	
	public void SetSpeed(float _speed){
		animationState.speed = _speed;
	}
}
