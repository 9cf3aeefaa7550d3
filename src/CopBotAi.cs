/*
 * Steers a police car toward its target's LeftCopMuzzle point every frame and, while active,
 * chooses throttle, brake and steer inputs from where the target car sits relative to this car. A
 * hidden helper transform turns the vector to the muzzle into a yaw angle that feeds both steer
 * channels.
 */
using UnityEngine;

public class CopBotAi : MonoBehaviourExt {
	public CarVisuals target;//targeting patrol
	public CarControl control;
	public bool isActive;
	private Transform steerTarget_helper;
	// Use this for initialization
	void Start () {
		// The helper is hidden and never saved; it only converts a direction into a yaw angle.
		steerTarget_helper = new GameObject(){hideFlags = HideFlags.HideAndDontSave}.transform;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 targetVector = target.LeftCopMuzzle.position - transform.position;
		steerTarget_helper.forward = targetVector;
		
		// Yaw difference the short way round, within -180..180 degrees.
		float steerValueLR = Mathf.DeltaAngle(transform.eulerAngles.y, steerTarget_helper.eulerAngles.y);
		control.setSteerL(steerValueLR);
		control.setSteerR(steerValueLR);


		// Steering runs before this check, so an inactive bot still turns toward the target; only
		// the pedal inputs wait for isActive.
		if(!isActive)
			return;

		// dotVecFront above 0.5 means the target lies behind this car; an absolute dotVecSign
		// above 0.7 means it is also well off to one side.
		float dotVecSign = Vector3.Dot(transform.right, (target.transform.position - transform.position).normalized);
		float dotVecFront = Vector3.Dot(-transform.forward, (target.transform.position - transform.position).normalized);
		if(Mathf.Abs(dotVecSign) > 0.7f && (dotVecFront > 0.5f)) {
			control.motorInput = 0.7f;
			control.brakeInput = 0.5f;
			control.steerInput = 1f;
		}else if(dotVecFront > 0.5f)//if car's behind player - breaking
		{
			control.motorInput = 0;
			control.brakeInput = 0.5f;
			control.steerInput = 0;
			

		}else {
			control.motorInput = 1;
			control.brakeInput = 0;
			control.steerInput = 0;
		}
	}
}
