/*
 * Switches the main camera between a zoomed-out view and a zoomed-in view by tweening the orbit
 * distance, field of view and near clip plane with HOTween over timeToSwitch seconds. Pinch
 * gestures, the F and G keys and Toggle all lead to PinchUp or PinchDown. Both methods check
 * zoomedIn first, so a second call in the same direction does nothing. Zooming in records which
 * GUI elements are showing and then hides them all; zooming out re-shows only those, so
 * showableStates must hold one entry per element, in the same order, from Start onward. Each real
 * switch also flips the logo's visibility.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class GUI_CameraStateSwitcher : MonoBehaviour {

	public Showable[] GuiElements;
    /// <summary>
    /// Indexed in parallel with GuiElements and filled in Start; PinchUp and PinchDown index it
    /// with their own counter.
    /// </summary>
    private List<bool> showableStates;
    
	public Showable LogoTexture;
	
	public float timeToSwitch = 1.3f; //the time itTakes for the camera to switch between its states

	[HideInInspector]
	public camState state;
	[HideInInspector]
	public Tweener pinchTweener;
	[HideInInspector]
	public Tweener zoomTweener;
	[HideInInspector]
	public Tweener znearTweener;
    [HideInInspector]
	public Tweener[] topElementsTweener;
	[HideInInspector]
	public Tweener[] bottomElementsTweener;
	[HideInInspector]
	public Tweener[] leftElementsTweener;
	[HideInInspector]
	public Tweener[] rightElementsTweener;
	
	public float pinchGestureDistance = 20f;
	
	/// <summary>
	/// Every branch in Start overwrites this, so the value set in the inspector is not used at
	/// runtime.
	/// </summary>
	public float zoomInFov = 25f; // zoom in camera value  
	public float zoomInDistance = 15; //  camera orbit distance value in zoom in motion
	
	public float zoomOutFov = 24;
	public float zoomOutDistance = 23;
	
	[HideInInspector]
	public Camera cam;
	
	/// <summary>
	/// Guards the switch methods, while state mirrors it so that Toggle can choose a direction.
	/// </summary>
	private bool zoomedIn ;

    /// <summary>
    /// Finger positions saved when a pinch begins, compared with the positions when it ends.
    /// </summary>
    private Vector2 pinchBegin_1;
    private Vector2 pinchBegin_2;

	[HideInInspector]
	public enum camState
	{
		OUT,
		IN,
	}
	void Update()
    {
        // Keyboard shortcuts: F zooms in and G zooms out.
        if(Input.GetKeyDown(KeyCode.F))
        {
            PinchUp();
        }
        
        if(Input.GetKeyDown(KeyCode.G))
        {
            PinchDown();
        }
    }
	
	void Start () 
	{
		state = camState.OUT;
        
        showableStates = new List<bool>();
        foreach (var gui in GuiElements)
        {
            showableStates.Add(gui.showed);
        }
		
		cam = Camera.main;
		var screenRatio = (float) Screen.width / (float) Screen.height;
		// Picks the zoomed-in field of view from the aspect ratio. For example, 1024x768 gives
		// 1.33 and a value of 28, 1280x800 gives 1.6 and 26, and 1920x1080 gives 1.78 and 23.
		// Ratios of 1.3 or less also give 23.
		if (screenRatio > 1.3f && screenRatio < 1.45f)
		{
			zoomInFov = 28;
		}
		else if (screenRatio >= 1.45f && screenRatio < 1.7f)
		{
			zoomInFov = 26;
		}
		else
		{
			zoomInFov = 23;
		}
	}


    void OnEnable()
    {
        FingerGestures.OnPinchBegin += FingerGestures_OnPinchBegin;
        FingerGestures.OnPinchEnd += FingerGestures_OnPinchEnd;
    }

    void FingerGestures_OnPinchBegin (Vector2 fingerPos1, Vector2 fingerPos2)
    {
        pinchBegin_1 = fingerPos1;
        pinchBegin_2 = fingerPos2;
    }

    void FingerGestures_OnPinchEnd (Vector2 fingerPos1, Vector2 fingerPos2)
    {
        var pinchBeginDistance = Vector2.Distance(pinchBegin_1, pinchBegin_2);
        var pinchEndDistance = Vector2.Distance(fingerPos1, fingerPos2);
        // Fingers that end farther apart than they began zoom in; equal or smaller spread zooms
        // out.
        if (pinchBeginDistance < pinchEndDistance)
        {
            PinchUp();
        }
        else
        {
            PinchDown();
        }
    }

	void OnDisable() 
	{
        FingerGestures.OnPinchBegin -= FingerGestures_OnPinchBegin;
        FingerGestures.OnPinchEnd -= FingerGestures_OnPinchEnd;
	}


	public void Toggle()
	{
		if (state == camState.IN)
		{
			PinchDown();
		}
		else
		{
			PinchUp();
		}
	}
	
	private void careTakeScreenshotButton()
	{
		if (LogoTexture != null)
		{
			// A toggle rather than a fixed state works because the guards make switches alternate,
			// so after one zoom in and one zoom out the logo is back where it started.
			if(LogoTexture.showed)
			{
				LogoTexture.Hide();
			}
			else
			{
				LogoTexture.Show();
			}
		}
	}

	private void PinchUp()
	{
		if(zoomedIn)
			return;
		
		state = camState.IN;

		var orbit = cam.GetComponent<cameraOrbitGarage>();
		pinchTweener = HOTween.To(orbit, timeToSwitch, new TweenParms()
				.Prop("distance", zoomInDistance));
        
		zoomTweener = HOTween.To(cam.camera, timeToSwitch, new TweenParms()
				.Prop("fieldOfView", zoomInFov));
        
		// The near clip plane moves to 1 when zoomed in and back to 8 when zoomed out.
		znearTweener = HOTween.To(cam.camera, timeToSwitch, new TweenParms()
 				.Prop("nearClipPlane", 1));

		var i = 0;
		foreach (var gui in GuiElements)
		{
            // Visibility is recorded just before hiding, so PinchDown restores exactly what was
            // showing.
            showableStates[i++] = gui.showed;
			gui.Hide();
		}
        
		zoomedIn = true;
        
        careTakeScreenshotButton();
	}
	
	private void PinchDown()
	{
		if(!zoomedIn)
			return;

		state = camState.OUT;

		var orbit = cam.GetComponent<cameraOrbitGarage>();
		pinchTweener = HOTween.To(orbit, timeToSwitch, new TweenParms().Prop("distance", zoomOutDistance));
		zoomTweener = HOTween.To(cam.camera, timeToSwitch, new TweenParms().Prop("fieldOfView", zoomOutFov));
		znearTweener = HOTween.To(cam.camera, timeToSwitch, new TweenParms().Prop("nearClipPlane", 8));

		var i = 0;
        foreach (var gui in GuiElements)
		{
            // Elements that were hidden before zooming in stay hidden.
            if (showableStates[i++])
            {
                gui.Show();    
            }
		}
        
		zoomedIn = false;
        
        careTakeScreenshotButton();
	}
}
