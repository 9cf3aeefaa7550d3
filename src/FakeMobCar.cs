/*
 * Moves a pooled decorative traffic car along a Bezier spline, forward or reversed, and switches
 * its lights to suit the current environment. MenuTrafficGenerator spawns the car, calls
 * setupVisuals, init and reposition in that order, and takes it back through DespawnEnd. Each
 * FixedUpdate advances the iterator by speed times step time and sets the transform from the
 * spline position and tangent. The car asks to be despawned when its spline ends or when it falls
 * outside a distance window around the player car.
 */
using UnityEngine;

public class FakeMobCar : MonoBehaviour
{
	public BezierSplineComponent m_spline;
	public float m_speed = 20f;
	public float distance;
	public bool isAlive = true;
	public float startedOffset;
	public float storedOffset;
	public Vector3 storedPosition;
	public Quaternion storedRotation;
	public TrafficTrack myTrack;
	public mobCarVisuals visuals;
	/// <summary>
	/// Created in reposition; until then Iterate does nothing.
	/// </summary>
	private BaseSpline.SplineIterator m_iter;
	
	[HideInInspector]
	public bool isreversed;
	public bool isVisible;
	[HideInInspector]
	public bool isFake;

	MenuTrafficGenerator fakegenetator;
	float time;
	public float currentOffset;
	/// <summary>
	/// All lights are first switched on, then turned off by case: in DAY and SUN_RAIN every flare,
	/// reflection and the light beam go dark, and the reflection LOD stays on only for SUN_RAIN. In
	/// any other environment the reflection LOD is off and the beam stays on; a reversed car loses
	/// its back flares and a forward car its front flares.
	/// </summary>
	public void setupVisuals (GamePlayManager.EnvironmentSitation env,bool reversed){

		ResetVisuals();
		if (env == GamePlayManager.EnvironmentSitation.DAY || env == GamePlayManager.EnvironmentSitation.SUN_RAIN) {
			foreach (var flare in visuals.backFlares) {
				flare.SetActive (false);
			}
			foreach (var flare in visuals.backFlaresReflections) {
				flare.SetActive (false);
			}
			foreach (var flare in visuals.frontFlares) {
				flare.SetActive (false);
			}
			foreach (var flare in visuals.frontFlaresReflections) {
				flare.SetActive (false);
			}
			visuals.lightBeam.SetActive (false);
			if (env == GamePlayManager.EnvironmentSitation.DAY) {
				visuals.reflectionLOD.SetActive (false);
			} else {
				visuals.reflectionLOD.SetActive (true);
			}
		} else {
			visuals.reflectionLOD.SetActive (false);

			if (reversed) {
				foreach (var flare in visuals.backFlares) {
					flare.SetActive (false);
				}
				foreach (var flare in visuals.backFlaresReflections) {
					flare.SetActive (false);
				}
			} else {
				foreach (var flare in visuals.frontFlares) {
					flare.SetActive (false);
				}
				foreach (var flare in visuals.frontFlaresReflections) {
					flare.SetActive (false);
				}
			}
		}

	}

	public void ResetVisuals(){
		foreach (var flare in visuals.backFlares) {
			flare.SetActive (true);
		}
		foreach (var flare in visuals.backFlaresReflections) {
			flare.SetActive (true);
		}
		
		foreach (var flare in visuals.frontFlares) {
			flare.SetActive (true);
		}
		foreach (var flare in visuals.frontFlaresReflections) {
			flare.SetActive (true);
		}
		visuals.lightBeam.SetActive (true);
		visuals.reflectionLOD.SetActive (true);
	}

	public void disableLight(){
		foreach (var flare in visuals.backFlares) {
			flare.SetActive (false);
		}
		foreach (var flare in visuals.frontFlares) {
			flare.SetActive (false);
		}
		foreach (var flare in visuals.backFlaresReflections) {
			flare.SetActive (false);
		}
		foreach (var flare in visuals.frontFlaresReflections) {
			flare.SetActive (false);
		}
		visuals.lightBeam.SetActive (false);
	}
	void Awake ()
	{
		init();
	}

	void Start(){
		fakegenetator = MenuTrafficGenerator.instance;

	}
	/// <summary>
	/// Puts the car back into a live state before reuse from the pool; the context menu entry
	/// allows this from the inspector.
	/// </summary>
	[ContextMenu("reinit")]
	public void init ()
	{
		this.enabled = true;
		isAlive = true;
		distance = 0.0f;

	}

	/// <summary>
	/// The iterator must get the spline transform before the offset so positions come out in world
	/// space. The closing Iterate places the car at once rather than waiting for the next
	/// FixedUpdate, which also means it starts one step past the given offset.
	/// </summary>
	public void reposition(BezierSplineComponent spline,float offset, bool reversed = false){
		startedOffset = offset;
		time = 0;
		if(reversed)
		m_iter = spline.Spline.GetReverseIterator ();
		else
			m_iter = spline.Spline.GetIterator ();
		isreversed = reversed;
		
		m_iter.SetTransform (spline.transform);
		m_iter.SetOffset ( offset);
		Iterate();
	}

	public float getOffset(){
		return m_iter.GetOffset ();
	}

	void FixedUpdate ()
	{
		checkInvisible();
		
		Iterate();
		
		
		// The window is asymmetric around the player: with carDistance 1000, a car at offset below
		// 850 or above 1250 is despawned.
		if (PlayerControl.instance != null) {
			float carOffset = PlayerControl.instance.carDistance;
			if (getOffset () < carOffset - 150f || getOffset () > carOffset + 250f) {
				endReaches ();
			}
		}
		// Time.deltaTime inside FixedUpdate gives the fixed step, so distance and spline movement
		// advance by the same amount each call.
		distance += m_speed * Time.deltaTime;
		
		currentOffset = getOffset();
	}
	
	void Iterate(){
		// An inactive car, for example one already returned to the pool, is neither moved nor
		// checked for the spline end.
		if (!gameObject.activeSelf) {
			return;
		}
		if (m_iter != null) {
			time += Time.deltaTime;
			// A true result means the iterator has reached the spline end, so the car is despawned
			// and keeps its last transform.
			bool reaching = m_iter.Iterate (m_speed * Time.deltaTime);
			
			if (reaching) {
				endReaches ();
				return;
			}
			
			transform.position = m_iter.GetPosition ();
			
			transform.rotation = Quaternion.LookRotation (m_iter.GetTangent (), Vector3.up);
			
			
		}
	}
	
	void endReaches (){
		fakegenetator.DespawnEnd (this);
	}
	
	void checkInvisible (){
		// The visibility test runs only when isAlive is false; init sets it true, so a freshly
		// placed car skips this check.
		if (isAlive)
			return;
		
		isVisible = IsVisibleFrom (GetComponent<Renderer>(), Camera.main);
		if (!isVisible) 
			endReaches ();
	}
	
	/// <summary>
	/// Tests the renderer bounds box against the camera frustum planes, so a car partly hidden
	/// behind other geometry still counts as visible.
	/// </summary>
	public bool IsVisibleFrom(Renderer renderer, Camera camera)
	{
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
		return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}
}
