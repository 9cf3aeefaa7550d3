/*
 * Drives the player's car each frame: it accelerates while fuel lasts, steers toward the road
 * direction read from the traffic spline, adds distance and burns fuel in proportion to speed, and
 * times stretches spent close to the opposing lane. It also revives the car when it drops below y
 * = -1 or keeps moving away from the next tile's end. The static instance and the SendInput
 * methods let other code feed gas, handbrake and steering into the same CarControl.
 */
using UnityEngine;
using Holoville.HOTween;

[RequireComponent(typeof(CarControl))]
public class PlayerControl : MonoBehaviourExt {
	public static PlayerControl instance;
	
	public CarControl control;
	public bool isActive = true;
	private Transform steerTarget_helper;
	private TrafficGenerator generator;
	private BezierSpline spline;
	int lastIndex;
	
	public float rigidbodySpeed;
	public float carDistance;
	public ME.MECollider mecollider;
	
	public GameObject opposingLaneGui;
	public UILabel opposingLaneTime;
	
	int mobLayer;
	void Awake () {
		instance = this;
		// The helper's forward is tweened toward the road direction; its yaw is the steering
		// target.
		steerTarget_helper = new GameObject(){hideFlags = HideFlags.HideAndDontSave}.transform;
		mobLayer = LayerMask.NameToLayer("MobLayer");
	}
	private void SetPoints(float delta){
		GamePlayManager.instance.SetDistance(delta);
	}
	private bool outOfFuel()
	{
		return DataModel.RaceManager.CurrentRace.Fuel <= 0;
	}
	float lastDistance;
	int lastDirDetectionCounts = 0;
	private void UseFuel(float delta) {
		// The burn scales with speed and frame time, so a car at speed 0 uses no fuel.
		DataModel.RaceManager.CurrentRace.Fuel -= delta * Constants.Default.FUEL_USAGE_FACTOR * Time.deltaTime;
	}
	
	void Update () {
		if(!isActive)
			return;

		//Checking for inverted reset
		
		var distanceNew = Mathf.Abs ((control.transform.position - RoadTileLoader.instance.nextTile.endPoint.position).sqrMagnitude);
		// Counts consecutive frames in which the squared distance to the next tile's end grows; on
		// the 11th such frame the car is revived and the count restarts.
		if(distanceNew > lastDistance){
			lastDirDetectionCounts++;
			if(lastDirDetectionCounts > 10){
				lastDirDetectionCounts = 0;
				GamePlayManager.instance.ExtremeRevive(0);
			}
		}else lastDirDetectionCounts = 0;
		lastDistance = distanceNew;
		
		if(control.transform.position.y < -1)
			GamePlayManager.instance.ExtremeRevive(0);

		//end of inverted check


		//if traffic generator was not loaded - skip code
		if(generator == null)
		{
			// The frame in which the generator is first found is skipped, so driving starts on the
			// next frame.
			generator = TrafficGenerator.instance;
			return;
		}
		// Only the first traffic track's spline supplies the road direction.
		if(spline == null)
		spline = generator.trafficTracks[0].spline.Spline;

		if(GamePlayManager.instance.IsGameOver()) 
			return;

		var delta = control.currentSpeed;

		SetPoints (delta);
		UseFuel (delta);
		
		carDistance = control.carDistance;
		int newIndex = spline.FindSegment(carDistance);
		// The target is re-tweened only when the car enters a new spline segment, turning over 2
		// seconds toward the road's forward vector at that point.
		if(lastIndex != newIndex)
		{
			lastIndex = newIndex;
			var roadDirection = spline.GetForwardVector (carDistance);
			HOTween.To(steerTarget_helper, 2f, new TweenParms().Prop("forward", roadDirection));
		}
		

		float targetVectorY = steerTarget_helper.eulerAngles.y;
		// Example: with the car at 350 degrees and the target at 10 degrees, the steer value is
		// 20, not -340.
		float steerValueLR = Mathf.DeltaAngle(transform.eulerAngles.y, targetVectorY);
		CamSmoothFollow.instance.wantedRotationAngle = targetVectorY;
		control.setSteerL(steerValueLR);
		control.setSteerR(steerValueLR);
		if(!instance.outOfFuel())
			control.motorInput = 1f;
		else
		{
			control.motorInput = 0;
			// Without fuel the motor stops, and the game ends once rigidbodySpeed falls to 1 or
			// less; this method never sets rigidbodySpeed.
			if(rigidbodySpeed <= 1)
				GamePlayManager.instance.GameOver();
		}
		
		// Negative results of the speed mapping are floored at zero before they become the camera
		// sway amplitude.
		float modifier = GameSystem.mapRange(0.7f, 1.5f, 0, 0.15f, control.currentSpeed);
		if(setAnimationOffset.instance != null)
		setAnimationOffset.instance.amplitude = Mathf.Max(0, modifier);

		// plusdir is the horizontal perpendicular to the current tile's start-to-end direction;
		// for a tile running along +z it is (-1, 0, 0).
		Vector3 plusdir = RoadTileLoader.instance.currentTile.endPoint.position - RoadTileLoader.instance.currentTile.startPoint.position;
		plusdir = plusdir.normalized;
		plusdir = Vector3.Cross(plusdir, Vector3.up);
		

		RaycastHit hit, hit2;
		
		// A mask of every layer except MobLayer.
		int layerMask = -1;
		layerMask &= ~(1 << mobLayer);

		Physics.Raycast (control.transform.position, -plusdir, out hit2, 1000, layerMask);
		
		if(Physics.Raycast (control.transform.position, plusdir, out hit, 1000, layerMask))
		{
			// The thresholds differ: the indicator turns on below 7.7 units at speeds above 1.1
			// and turns off beyond 9.5 units or below 1.1, so distances between 7.7 and 9.5 don't
			// make it flicker.
			if(!opposingLaneGui.activeSelf)
			{
				if(hit.distance < 7.7f && control.currentSpeed>1.1f)
				{
	
					opposingLaneGui.SetActive(true);
					opposingTimer = 0;
				}
			}
			else
			{
				if(hit.distance > 9.5f || control.currentSpeed < 1.1f)
				{
				
					opposingLaneGui.SetActive(false);
				}
				else
				{
					opposingTimer += Time.deltaTime;
					// The format keeps two decimals, and Trim strips the surrounding spaces.
					opposingLaneTime.text = opposingTimer.ToString("# ### ### ##0.00").Trim();  
					// The on-screen timer restarts each time the indicator turns on, while the
					// race keeps adding to its total.
					DataModel.RaceManager.CurrentRace.AddTimeOnLane(Time.deltaTime);
				}
			}
		}
		
	}
	private float opposingTimer;
	/// <summary>
	/// Each static input method acts on the current instance's CarControl and returns true; gas is
	/// full or zero depending only on fuel.
	/// </summary>
	public static bool SendInputGas (float gas) {
		var control = instance.control;
		if(!instance.outOfFuel())
			control.motorInput = 1;
		else control.motorInput = 0;
		
		return true;
	}
	
	public static bool SendInputBrakes (float brakes) {
		var control = instance.control;
		control.handbrakeInput = brakes;
		
		return true;
	}
	
	public static bool SendInputSteer (float steerValue) {
		var control = instance.control;
		control.steerInput = steerValue;
		
		return true;
	}

}
