using UnityEngine;

/// <summary>
/// Sets the global time scale back to 1 on OnClick.
/// </summary>
public class timeScaleOnClick : MonoBehaviour {
	float timeScale = 1;
	void OnClick () {
		Time.timeScale = timeScale;
	}
}
