using UnityEngine;

public class SteerengWheel : MonoBehaviour {

	public SliderCentric slider;
	Quaternion initialQ;
	// Use this for initialization
	void Start () {
		initialQ = transform.rotation;
	}
	
	bool mActive = true;
	void OnRewindStarts() {
		mActive = false;
	}
	
	void OnRewindEnds() {
		mActive = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (mActive) {
			transform.rotation = initialQ;
			// Value 0.5 leaves the wheel at its start rotation; each 0.1 away turns it 18 degrees.
			transform.Rotate(new Vector3(0, -(0.5f - slider.sliderValue)*180, 0));
		}
	}
}
