/*
 * Moves a traffic car along a spline by advancing an iterator each physics step and placing a
 * hidden kinematic target body at the iterator's point, so the hinge joint pulls the car's
 * rigidbody after it. TrafficGenerator drives each car by calling setupVisuals, then init, then
 * reposition. Around spline rebuilds, StoreData and RestoreData save and reload the offset and
 * pose. A car is handed back to the generator through endReaches when its iterator runs out or it
 * leaves a window around the player's carDistance. A car whose isAlive is false is also handed
 * back once it is outside the main camera's view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MobCar : MonoBehaviour {

	public BezierSplineComponent m_spline;
	/// <summary>
	/// Distance along the spline per second; FixedUpdate and Iterate both scale it by
	/// Time.deltaTime.
	/// </summary>
	public float m_speed = 20.0f;
	
	/// <summary>
	/// Distance travelled since the last init, which resets it to 0; TrafficGenerator reads it to
	/// space oncoming cars.
	/// </summary>
	public float distance = 0;
	BaseSpline.SplineIterator m_iter;
	/// <summary>
	/// Spline offset that reposition placed the car at.
	/// </summary>
	public float startedOffset = 0;
	
	/// <summary>
	/// While true, checkInvisible does nothing; init sets it back to true.
	/// </summary>
	public bool isAlive = true;
	
	/// <summary>
	/// Snapshot written by StoreData and read by RestoreData; TrafficGenerator.restoreValues(delta)
	/// shifts storedOffset before restoring.
	/// </summary>
	public float storedOffset;
	public Vector3 storedPosition;
	public Quaternion storedRotation;
	
	[HideInInspector]
	public bool isreversed = false;
	
	public TrafficTrack myTrack;
	
	/// <summary>
	/// Hidden body that moves along the spline and is connected to the car by the hinge joint; null
	/// means the car has been ended, so Iterate and FixedUpdate return early.
	/// </summary>
	[HideInInspector]
	public Transform target;
	TrafficGenerator genetator;
	[HideInInspector]
	public Vector3 targetDirection;
	
	[HideInInspector]
	public Vector3 lastPosition;

	HingeJoint joint;
	
	public mobCarVisuals visuals;

    public Transform CoM;
	
	/// <summary>
	/// Switches every light on first and then turns lights off by environment. In DAY and SUN_RAIN
	/// it turns off all flares and the beam, keeping reflectionLOD only for SUN_RAIN. Otherwise it
	/// keeps the beam, turns off reflectionLOD, and switches off the back flares when reversed, or
	/// the front flares when not.
	/// </summary>
	public void setupVisuals(GamePlayManager.EnvironmentSitation env, bool reversed) {
		
		ResetVisuals();
		
		if (env == GamePlayManager.EnvironmentSitation.DAY || env == GamePlayManager.EnvironmentSitation.SUN_RAIN) {
		
			
			for (int i = 0; i < visuals.backFlares.Length; i++) {
				visuals.backFlares[i].SetActive(false);
		}
		for (int i = 0; i < visuals.backFlaresReflections.Length; i++) {
				visuals.backFlaresReflections[i].SetActive(false);
		}
		
		for (int i = 0; i < visuals.frontFlares.Length; i++) {
				visuals.frontFlares[i].SetActive(false);
		}
		for (int i = 0; i < visuals.frontFlaresReflections.Length; i++) {
				visuals.frontFlaresReflections[i].SetActive(false);
		}
			
		visuals.lightBeam.SetActive(false);
		if (env == GamePlayManager.EnvironmentSitation.DAY) {
			visuals.reflectionLOD.SetActive(false);
		} else {
			visuals.reflectionLOD.SetActive(true);
		}
	} else {
		
		
		visuals.reflectionLOD.SetActive(false);
		
		if (reversed) {
			
			for (int i = 0; i < visuals.backFlares.Length; i++) {
			visuals.backFlares[i].SetActive(false);
			}
			for (int i = 0; i < visuals.backFlaresReflections.Length; i++) {
				visuals.backFlaresReflections[i].SetActive(false);
			}
		} else {
			for (int i = 0; i < visuals.frontFlares.Length; i++) {
				visuals.frontFlares[i].SetActive(false);
			}
			for (int i = 0; i < visuals.frontFlaresReflections.Length; i++) {
				visuals.frontFlaresReflections[i].SetActive(false);
			}
		}
		
	}
		
	}
	
	/// <summary>
	/// Needs every array and object in visuals to be assigned.
	/// </summary>
	public void ResetVisuals() {
	
		for (int i = 0; i < visuals.backFlares.Length; i++) {
			visuals.backFlares[i].SetActive(true);
	}
	for (int i = 0; i < visuals.backFlaresReflections.Length; i++) {
			visuals.backFlaresReflections[i].SetActive(true);
	}
		
		for (int i = 0; i < visuals.frontFlares.Length; i++) {
			visuals.frontFlares[i].SetActive(true);
	}
	for (int i = 0; i < visuals.frontFlaresReflections.Length; i++) {
			visuals.frontFlaresReflections[i].SetActive(true);
	}
		
		visuals.lightBeam.SetActive(true);
		visuals.reflectionLOD.SetActive(true);
	
	}
	
	public void disableLight() {

		for (int i = 0; i < visuals.backFlares.Length; i++) {
			visuals.backFlares[i].SetActive(false);
		}


		for (int i = 0; i < visuals.frontFlares.Length; i++) {
			visuals.frontFlares[i].SetActive(false);
		}
		
		for (int i = 0; i < visuals.backFlaresReflections.Length; i++) {
			visuals.backFlaresReflections[i].SetActive(false);
		}


		for (int i = 0; i < visuals.frontFlaresReflections.Length; i++) {
			visuals.frontFlaresReflections[i].SetActive(false);
		}

		visuals.lightBeam.SetActive(false);
	}
	
	/// <summary>
	/// Running init here means target and joint exist before the first reposition, which returns
	/// early without a target.
	/// </summary>
	void Awake () {
		init();
	}
	
	void Start() {
		genetator = TrafficGenerator.instance;
	}
	
	/// <summary>
	/// The target is only built when it is missing, so a pooled car keeps its target across calls
	/// until endReaches nulls it.
	/// </summary>
	[ContextMenu("reinit")]
	public void init() {
		enabled = true;
		isAlive = true;
		
		if (target == null) {
			target = new GameObject().transform;
			target.name = name+"_target";
			target.parent = gameObject.transform.parent;
			// Keeps the target out of the hierarchy and out of saved scenes.
			target.hideFlags = HideFlags.HideAndDontSave;
			
			Destroy(target.gameObject.GetComponent<BoxCollider>());
			// A kinematic body gives the joint something to connect to that moves only when the
			// script sets it.
			target.gameObject.AddComponent<Rigidbody>();
			target.rigidbody.isKinematic = true;
			
			joint = GetComponent<HingeJoint>();
			if (joint == null) {
				joint = gameObject.AddComponent<HingeJoint>();
				joint.anchor = new Vector3 (0, 0.4f, 3.29f);
				joint.axis = new Vector3(0,1,0);
			}
			
			
			target.transform.position = joint.anchor;
			
			joint.connectedBody = target.rigidbody;
		}
		
		distance = 0;
		genetator = TrafficGenerator.instance;
		// The high angular drag damps spinning just after spawn; the coroutine started below drops
		// it to 0.1 one second later.
		rigidbody.angularDrag = 180;
		nearMissCondidate = false;
		nearMissed = false;
		
	if (CoM != null) {
       rigidbody.centerOfMass = CoM.localPosition;
   }


		StartCoroutine("disableAngularDrag");
	}
	
	IEnumerator disableAngularDrag() {
		yield return new WaitForSeconds(1.0f);
		rigidbody.angularDrag = 0.1f;
	}
	
	/// <summary>
	/// Needs m_iter, so reposition must have run first.
	/// </summary>
	public void StoreData() {
		storedOffset = m_iter.GetOffset();
		storedPosition = transform.position;
		storedRotation = transform.rotation;
	}
	
	/// <summary>
	/// Rebuilds the iterator on myTrack's spline because that spline may have been rebuilt. Iterate
	/// then moves the target one step past the stored offset, and the car's own pose is put back
	/// from the snapshot.
	/// </summary>
	public void RestoreData() {
		if (isreversed) {
			m_iter = myTrack.spline.Spline.GetReverseIterator();
		} else {
			m_iter = myTrack.spline.Spline.GetIterator();
		}
		m_iter.SetTransform(myTrack.spline.transform);
		m_iter.SetOffset(storedOffset);
		Iterate();
		if (m_iter == null ) {
			Debug.Break();
		}
		
		transform.position = storedPosition;
		transform.rotation = storedRotation;
	}
	
	/// <summary>
	/// Iterate moves the target m_speed*deltaTime past offset, and the car is then snapped onto the
	/// target's position; its rotation is copied only when a joint is set.
	/// </summary>
	public void reposition(BezierSplineComponent spline, float offset, bool reversed = false) {
		if (target == null) {
		
			return;
		}
		
	
		
		startedOffset = offset;
		
		time = 0;
		
	if (reversed) {
		m_iter = spline.Spline.GetReverseIterator();
	} else {
		m_iter = spline.Spline.GetIterator();
	}
		
		isreversed = reversed;
		
		m_iter.SetTransform(spline.transform);
		m_iter.SetOffset(offset);
		Iterate();
		if (m_iter == null ) {
			Debug.Break();
		}
		
		if (target == null) {
			Debug.LogWarning("target null "+name);
		}
		if (target != null) {
			transform.position = target.transform.position;
		}
		if (joint != null && target != null) {
				transform.rotation = target.rotation;
		}
	}
	
	public float getOffset() {
		return m_iter.GetOffset();
	}
	
	/// <summary>
	/// checkInvisible runs before the target check so that a car with isAlive false and no target
	/// can still be ended.
	/// </summary>
	void FixedUpdate() {
		checkInvisible();
		
		if (target == null) return;
		
		
		Iterate();
		
		if (PlayerControl.instance != null) {
			float carOffset = PlayerControl.instance.carDistance;
			// Example: with carDistance 1000, the car is ended below offset 850 or above 1250.
			if (getOffset() < carOffset - 150 || getOffset() > carOffset + 250) {
				endReaches();
			}
		}
		
		distance += m_speed * Time.deltaTime;
		currentOffset = getOffset();
		
		
	}

    public bool isVisible;
	public bool nearMissed;
	public bool nearMissCondidate;
	float time;
	public float currentOffset;
	
	/// <summary>
	/// The iterator reporting its end hands the car to endReaches; otherwise the target takes the
	/// spline point and faces along the tangent with world up.
	/// </summary>
	void Iterate() {
		if (target == null) return;
		
		if (!gameObject.activeSelf) return;
		
		
	   if (m_iter != null) {
	   		time+=Time.deltaTime;
   			bool ended = m_iter.Iterate(m_speed * Time.deltaTime);

			
			if (ended) {
				endReaches();
				return;
			}
			
			if (target != null) {
				target.position = m_iter.GetPosition();
				target.rotation = Quaternion.LookRotation(m_iter.GetTangent(), Vector3.up);
			}
			
			
        }
		
		
		lastPosition = transform.position;
	}
	
	/// <summary>
	/// Nulling the target makes later Iterate and FixedUpdate calls return early; the generator
	/// then removes the car from its lists and the pool.
	/// </summary>
	void endReaches() {
		if (target != null && target.gameObject != null) {
			Destroy(target.gameObject);
		}
		target = null;
		
		genetator.DespawnEnd(this);
	}
	
	void checkDirection() {
		if (!isAlive) return;
		
		// Turns the car only when targetDirection is not close to opposite, i.e. when the dot
		// product of two unit vectors is above -0.9 (about 154 degrees).
		if (Vector3.Dot(targetDirection, transform.forward) > -.9) {
			transform.LookAt(transform.position + targetDirection*3);
		}
	}
	
	/// <summary>
	/// Applies only to cars whose isAlive is false, and ends one as soon as its renderer bounds
	/// leave Camera.main's frustum.
	/// </summary>
	void checkInvisible() {
		if (isAlive) return;
		 isVisible = IsVisibleFrom(renderer, Camera.main);
		
		if (!isVisible) {
			endReaches();
		}
	}
	
	/// <summary>
	/// Tests the bounding box against the frustum planes, so a box behind other geometry still
	/// counts as visible.
	/// </summary>
	public bool IsVisibleFrom(Renderer renderer, Camera camera)
	{
       Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
       return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}
}
