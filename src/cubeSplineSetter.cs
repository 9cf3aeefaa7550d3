/*
 * Places and fades a lens flare according to camera direction: the dot product of the target's
 * -right axis with the camera's forward is mapped onto a distance along a Bezier spline, where the
 * flare is put each frame. On the front side, the back side or both, brightness fades in and out
 * around flareStart and flareEnd, with fadeStart and fadeEnd setting the fade bands. When dotRight
 * shows the camera on a side that isn't enabled, brightness is set to zero.
 */
using UnityEngine;

public class cubeSplineSetter : MonoBehaviour {
	public LensFlare flare;
	public Transform targetObj;
	public float flareStart = 0.7f;
	public float flareEnd = 0.3f;
	
	public bool frontSide = true;
	public float fadeStart;
	public float fadeEnd;
	
	public bool backSide;
	public bool reverseDirection;
	
	public BezierSplineComponent splineComponent;
	BaseSpline.SplineIterator m_iter;
	
	
	// Use this for initialization
	void Start () {
		m_iter = splineComponent.Spline.GetIterator();
		m_iter.SetTransform(splineComponent.transform);
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 wantedDir = -targetObj.right;

		float dot = Vector3.Dot(wantedDir, Camera.main.transform.forward);
		float dotRight = Vector3.Dot(wantedDir, Camera.main.transform.right);
		float value = GameSystem.mapRange(flareStart, flareEnd, 0, splineComponent.Spline.Length, dot);
		// reverseDirection measures the same offset from the spline's other end.
		if(reverseDirection) value = splineComponent.Spline.Length - value;
	
		if(frontSide)
		{
			//FLARE APPEARANCE FRONT
			if( (fadeStart < flareStart) && dot > fadeStart)
			{
				float brightness = GameSystem.mapRange(flareStart, fadeStart, 0, 1, dot);
				// The absolute gap between the two thresholds is added to the mapped value, which
				// is then clamped to 0..1.
				float fullBright = Mathf.Clamp01(Mathf.Abs(flareStart - fadeStart) + brightness);
				flare.brightness = fullBright;
			}
			
			//FLARE DISAPPEARANCE FRONT
			if( (fadeEnd > flareEnd) && dot < fadeEnd ){
					
				// The checks run in order, so a disappearance or hide check overrides an
				// appearance value set earlier in the same frame; if none applies, brightness
				// keeps its last value.
				float brightness = GameSystem.mapRange( flareEnd, fadeEnd, 0, 1, dot );
				flare.brightness = Mathf.Clamp01(brightness);
			}
			
			//HIDE IN BACK
			if(!backSide && dotRight < 0)
				flare.brightness = 0;
		
		}
		
		if(backSide)
		{
			//FLARE APPEARANCE REAR
			if( (fadeStart > flareStart) && dot < fadeStart)
			{
				float brightness = GameSystem.mapRange(fadeStart, flareStart, 1, 0, dot);
				float fullBright = Mathf.Clamp01(Mathf.Abs(fadeStart - flareStart) + brightness);
				flare.brightness = fullBright;
			}
			
			//FLARE DISAPPEARANCE REAR
			if( (fadeEnd < flareEnd) && dot > fadeEnd ){
					
				float brightness = GameSystem.mapRange( fadeEnd, flareEnd, 1, 0, dot );
				flare.brightness = Mathf.Clamp01(brightness);
			}
				
			//HIDE IN FRONT
			if(!frontSide && dotRight > 0)
				flare.brightness = 0;
		}
		// SetOffset then Iterate(0) moves the iterator to the mapped distance before its position
		// is read.
		m_iter.SetOffset(value);
		m_iter.Iterate(0);
		flare.transform.position = m_iter.GetPosition();
		
	}
}
