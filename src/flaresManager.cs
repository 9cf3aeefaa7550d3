/*
 * Drives a LensFlare's brightness and color from how directly the main camera looks into the
 * flare's forward direction, and hides it when the result is not positive. angle_cone and
 * lightSpot are angles in radians, divided by π/2 so they can be compared with a dot product
 * between 0 and 1. Because of ExecuteInEditMode, Update also runs in the editor. The gizmo methods
 * draw the two angles and clamp them so that angle_cone never exceeds lightSpot, which in turn
 * never exceeds π/2.
 */
using System;
using UnityEngine;

/// <summary>
/// Flares manager.
/// </summary>
[ExecuteInEditMode]
public class flaresManager : MonoBehaviour {

	protected LensFlare flare;
	public float maxBrightness;
	
	private float actualBrightness;
	public float angle_cone;
	public float lightSpot;
	public bool persistentHandlesDraw = false;
	protected Vector3 cam_dir;
	public Color mColor = Color.white;
	
	// Use this for initialization
	void Start () {
		// Without a LensFlare component, Update leaves after clamping angle_cone.
		flare = GetComponent<LensFlare>();
		if (flare == null) {			
			return;
		}
	}

	public float getActBrightness(){
		return actualBrightness;
	}
	
	public void setActBrightness(float f){
		actualBrightness = f;
	}
	
	/// <summary>
	/// Lets the angle lines show even when the object is not selected.
	/// </summary>
	void OnDrawGizmos(){
		
		if (persistentHandlesDraw) {
			OnDrawGizmosSelected();
		}
		
		
		
	}
	
	void OnDrawGizmosSelected(){


		if (angle_cone < 0) {
			angle_cone = 0;
		} else if (angle_cone > lightSpot) {
			angle_cone = lightSpot;
		}
		
		if (lightSpot < angle_cone) {
			lightSpot = angle_cone;
		} else if (lightSpot > Mathf.PI / 2.0f) {
			lightSpot = Mathf.PI / 2.0f;
		}
		
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, transform.position + transform.forward);
		
		Gizmos.color = Color.cyan;
		// Lines are measured from the right axis: at angle 0 a line points along transform.right,
		// at π/2 along forward.
		Gizmos.DrawLine(transform.position, transform.position + transform.forward*Mathf.Sin(angle_cone) + transform.right * Mathf.Cos(angle_cone));
		Gizmos.DrawLine(transform.position, transform.position + transform.forward*Mathf.Sin(angle_cone) - transform.right * Mathf.Cos(angle_cone));
		
		Gizmos.color = Color.magenta;
		Gizmos.DrawLine(transform.position, transform.position + transform.forward*Mathf.Sin(lightSpot) + transform.right * Mathf.Cos(lightSpot));
		Gizmos.DrawLine(transform.position, transform.position + transform.forward*Mathf.Sin(lightSpot) - transform.right * Mathf.Cos(lightSpot));
	}
	
	void Update () {
		
		if (angle_cone < 0) {
			angle_cone = 0;
		} else if (angle_cone > Mathf.PI / 2.0f) {
			angle_cone = Mathf.PI / 2.0f;
		}
		
		if (flare == null) {		
			return;
		}
		
		
		Vector3 flareDirection = transform.forward;
		
		Camera cam = Camera.main; 
		
		// With no main camera the flare is blacked out and an error is logged every frame.
		if (cam == null) {
			flare.color = new Color(0,0,0);
			flare.brightness = 0;
			Debug.LogError ("camera is null");
			return;
		}
		
		cam_dir = Vector3.Normalize (cam.transform.position - transform.position);
		
		flareDirection = Vector3.Normalize (flareDirection);
		
		//normals angle
		float angle = Vector3.Dot (cam_dir, flareDirection);
		
		float true_angle = angle - angle_cone / (Mathf.PI / 2.0f);
		if (true_angle < 0) {
			true_angle = 0;
		}
		
		// Worked example: angle_cone π/4 normalizes to 0.5 and lightSpot π/2 to 1. A dot product
		// of 0.8 stays 0.8 after clamping, alpha is 0.5, so the result is (0.8 − 0.5) × 0.5 = 0.15
		// and brightness is 0.15 × maxBrightness. A dot product of 0.5 or less clamps to 0.5 and
		// gives zero.
		angle = Mathf.Clamp (angle, (angle_cone/(Mathf.PI / 2.0f)), (lightSpot/(Mathf.PI / 2.0f)));
		
		//alpha modulation
		float alpha = Mathf.Abs(lightSpot / (Mathf.PI / 2.0f) - angle_cone / (Mathf.PI / 2.0f));
		angle = (angle - angle_cone / (Mathf.PI / 2.0f)) * alpha;
		
		true_angle = angle;
		
		float realBrightness = true_angle * maxBrightness;
		actualBrightness = realBrightness;
		
		
		// The enabled state is changed only when it differs, so zero or negative brightness turns
		// the flare off without rewriting it every frame.
		if(actualBrightness <= 0 && flare.enabled) {
			flare.enabled = false;
			
		}else if(actualBrightness > 0 && !flare.enabled) {
			flare.enabled = true;
		}

		// The grey level follows the brightness and is tinted by mColor.
		flare.color = new Color (realBrightness, realBrightness, realBrightness) * mColor;
		
		flare.brightness = realBrightness;
	}
}
