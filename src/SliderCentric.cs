/*
 * Turns NGUI drags on this widget into the shared static steerValue, clamped to clampValue. On
 * release, a HOTween tween eases fromValue back to 0.5, and Update copies it into steerValue while
 * needTween is set. Each change is sent to Listener as "setWheelSteer". setSteerValue sets the
 * value from outside, sends it scaled as "setSteer", and blocks drags for 0.2 seconds.
 */
using UnityEngine;
using Holoville.HOTween;

public class SliderCentric : MonoBehaviour {

	bool needTween = false;
	float delayTimer = 0;
	public float returnTime = 1f;
	public float steerMultiplier = 2f;
	public float controllMultiplier = 2f;
	public Vector2 clampValue = new Vector2(-250, 250);
	public GameObject	Listener;
	[HideInInspector]
	public float fromValue = 0.5f;

	private Tweener tween;
	/// <summary>
	/// -5 means no touch is held; any id above -3 counts as held.
	/// </summary>
	private int touchID = -5;

	public static float lastSteerValue = 0.5f;

	public static float steerValue = 0.5f;
	public float sliderValue
	{
		get { return steerValue; }
	}

	void Start () {
	}

	private bool delay = true;

	void Update()
	{
		// Once setSteerValue sets delay, drags are ignored until 0.2 seconds have passed.
		if (delay)
		{
			delayTimer += Time.deltaTime;
			if (delayTimer > 0.2f)
			{
				delay = false;
				delayTimer = 0;
			}
		}

		if (needTween)
		{
			steerValue = fromValue;
		}

		if (steerValue != lastSteerValue)
		{
			Listener.SendMessage("setWheelSteer", steerValue,SendMessageOptions.DontRequireReceiver);
			lastSteerValue = steerValue;
		}
	}

	void onTweenComplete()
	{
		needTween = false;
	}

	protected virtual void OnPress(bool pressed)
	{
		if (pressed)
		{
			if (touchID > -3)//already have touch it's centric slider
			{
				return;
			}
			touchID = UICamera.currentTouchID;
			needTween = false;
			if (tween != null)
			{
				tween.Kill();
				tween = null;
			}
		}
		else
		{
			// Only the touch that started the press can end it.
			if (UICamera.currentTouchID != touchID)
			{
				return;
			}
			needTween = true;
			touchID = -5;
			fromValue = steerValue;
			// Eases fromValue from the released value to 0.5 over returnTime seconds;
			// onTweenComplete then stops Update from copying it.
			tween = HOTween.To(this, returnTime,
				new TweenParms().
				Prop("fromValue", 0.5f).
				OnComplete(onTweenComplete).
				           Ease(Holoville.HOTween.EaseType.EaseInOutQuad));
		}
	}

	public void setSteerValue(float val)
	{
		steerValue = val;
		Listener.SendMessage("setSteer", val * controllMultiplier,SendMessageOptions.DontRequireReceiver);
		delay = true;
	

		// While a return tween is running, it restarts from the new value so the slider eases back
		// from there.
		if (needTween)
		{
			if (tween != null)
			{
				tween.Kill();
				tween = null;
			}
			fromValue = val;
			tween = HOTween.To(this, returnTime,
				new TweenParms().
				Prop("fromValue", 0.5f).
				OnComplete(onTweenComplete).
				           Ease(Holoville.HOTween.EaseType.EaseInOutQuad));
		}
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (UICamera.currentTouchID != touchID)
		{
			return;
		}

		if (delay)
		{
			return;
		}

		float val = 0;
		// Uses whichever drag axis moved more.
		if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) {
			val = delta.x;
		} else {
			val = delta.y;	
		}
		
		// Example: delta.x 10 with steerMultiplier 2 adds 0.2.
		steerValue += val * steerMultiplier * 0.01f;
		
		steerValue = Mathf.Clamp(steerValue, clampValue.x, clampValue.y);
	}
}
