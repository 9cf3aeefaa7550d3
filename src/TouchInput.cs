/// <summary>
/// Static helpers over Unity's touch input that read only the first touch. isTouchDown and isTap
/// cache their answer per rendered frame, so repeated calls within one frame agree. isTap keeps
/// static state across frames and reports a tap when a touch ends within 0.2 seconds of starting,
/// having moved no more than 50 pixels and outside a fixed screen rectangle. touches reuses a
/// single iTouch object, refreshed from the live first touch.
/// </summary>
public class TouchInput : UnityEngine.MonoBehaviour
{
	private static UnityEngine.Vector3 lastMousePosition;
	private static int lastMousePositionFrameStamp;
	private static UnityEngine.Vector2 delta;
	
	private static TouchInput.iTouch[] itouches;
	
	private static int lastFrame = -1;
	private static bool tap;
	private static bool tapPushTemp;
	private static float tapPushedStartTime;
	private static bool thisFrameTapResult = false;
	private static UnityEngine.Vector2 startTapPosition;
	
	private static int touchLastFrame = -1;
	private static bool touchDown;
	private static bool thisFrameTouchDownResult = false;
	
	public static int touchCount{
		get { 
			return UnityEngine.Input.touchCount;
		}
	}
	
	
	public static bool isTouchDown(){
		// Later calls in the same rendered frame return the cached result.
		if (UnityEngine.Time.renderedFrameCount == touchLastFrame) {
			return thisFrameTouchDownResult;
		}
		if (UnityEngine.Input.touchCount > 0) {
			touchDown = UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began;
		} else {
			touchDown = false;
		}

		thisFrameTouchDownResult = touchDown;
		touchLastFrame = UnityEngine.Time.renderedFrameCount;
		return touchDown;
	}
	public static bool isTouchUp(){
		return UnityEngine.Input.touchCount > 0 && UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Ended;
	}
	
	public static bool isTap(){
		// tap is computed before the frame-cache check, so it updates even on cached calls.
		tap = touchCount > 0 && touches[0].tapCount > 0;
		if (UnityEngine.Time.renderedFrameCount == lastFrame) {
			return thisFrameTapResult;
		}
		// A touch has begun: its start time and position are recorded and no tap is reported yet.
		if(tap && !tapPushTemp ){
			tapPushedStartTime = UnityEngine.Time.realtimeSinceStartup;
			tapPushTemp = true;
			startTapPosition = touches[0].position;
			return false;
		}else if(!tap && tapPushTemp && UnityEngine.Time.realtimeSinceStartup < tapPushedStartTime + 0.2f){
			if ((touches[0].position - startTapPosition).magnitude>50.0){
				return false;
			}
			if (checkForGUI(touches[0].position)){
				return false;
			}
			// The successful result is locked for the rest of this frame and the press state is
			// cleared.
			lastFrame = UnityEngine.Time.renderedFrameCount;
			tapPushTemp = false;
			thisFrameTapResult = true;
			return true;
		}else
		if(!tap)
		{
			tapPushTemp = false;
		}
		
		thisFrameTapResult = false;
		
		return false;	
	}
	
	private static bool checkForGUI (UnityEngine.Vector2 click_position){
		// True for x above 920 and y between 300 and 530 pixels; for example, (1000, 400) counts
		// as GUI.
		return click_position.x>920.0 && click_position.y>300.0 && click_position.y<530.0;
	}
	
	/// <summary>
	/// Only the cached value is cleared, so later calls in the same frame return false.
	/// </summary>
	public static void resetTap(){
		thisFrameTapResult = false;
	}
	
	/// <summary>
	/// Every later isTap call in this frame returns false.
	/// </summary>
	public static void lockThisFrameTap(){
		lastFrame = UnityEngine.Time.renderedFrameCount;
		thisFrameTapResult = false;
	}
	
	public static TouchInput.iTouch[] touches{
		get {
			// Created lazily with one zeroed entry; its values persist after the finger lifts.
			if(itouches == null){
				itouches = new iTouch[1];
				itouches[0] = new iTouch(UnityEngine.Vector3.zero, UnityEngine.Vector2.zero, 0);
			}
			
			if(UnityEngine.Input.touchCount > 0)
			{
				itouches[0].position = UnityEngine.Input.touches[0].position;
				itouches[0].deltaPosition = UnityEngine.Input.touches[0].deltaPosition;
				itouches[0].tapCount = UnityEngine.Input.touches[0].tapCount;
				
			}
			return itouches;
		}
	}


	public class iTouch {
		public UnityEngine.Vector2 position;
		public UnityEngine.Vector2 deltaPosition;
		public int tapCount;
		
		public iTouch(UnityEngine.Vector2 _position, UnityEngine.Vector2 _deltaPosition, int _tapCount){
			this.position = _position;
			this.deltaPosition = _deltaPosition;
			this.tapCount = _tapCount;
		}
	}
}
