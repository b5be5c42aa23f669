/*
 * Connects the FingerGestures recognizers and detectors on the same GameObject to
 * VelteLix.TouchControl.instance. It turns finger down, up, tap, drag and pinch callbacks into
 * touchDown, touchUp, click, doubleClick, moveStart, move, moveEnd and zoom calls. Per-finger
 * state lives in 20-slot arrays keyed by finger index. A drag starts only for a finger whose down
 * was recorded, and a finger up closes its drag by feeding a synthetic Ended motion event back
 * into the motion handler. Vector3.zero in _moveDownPosition marks a finger with no drag in
 * progress.
 */
using UnityEngine;

[AddComponentMenu("Game/GameFingerEvent")]
public class GameFingerEvent : MonoBehaviour {
	void Start () {
	}
	
	private Vector2[] _upDownPosition = new Vector2[20];
	private Vector3[] _moveDownPosition = new Vector3[20];
	/// <summary>
	/// Set on a finger down away from GUI and cleared on finger up; a drag start needs it set, and
	/// a drag end needs it cleared.
	/// </summary>
	private FingerGestures.Finger[] _updownFingers = new FingerGestures.Finger[20];
	private long[] _lastMoveTime = new long[20];
	/// <summary>
	/// Whether each finger's drag began off the GUI; passed to every move callback and cleared
	/// after moveEnd.
	/// </summary>
	private bool[] _canMove = new bool[20];
	
	private Vector3 _downScenePos;
	
	private long _lastClickTime;
	private long _clickCount;
	private bool _pinching;
	private bool _rotating;
	
	private void OnEnable()
	{
		Input.multiTouchEnabled = true;
		
		// Handlers are added here and removed in OnDisable in matching pairs, so a disabled
		// component stops receiving gestures; any absent component is skipped.
		TapRecognizer tapRecognizer = GetComponent<TapRecognizer>();
		if (tapRecognizer != null) {
			tapRecognizer.OnGesture += onTapEvent;
		}
		
		PinchRecognizer pinchRecognizer = GetComponent<PinchRecognizer>();
		if(pinchRecognizer != null) {
			pinchRecognizer.OnGesture += onPinchEvent;
		}

		FingerUpDetector fingerUpDetector = GetComponent<FingerUpDetector>();
		if (fingerUpDetector != null) {
			fingerUpDetector.OnFingerUp += onFingerUpEvent;
		}
		
		FingerDownDetector fingerDownDetector = GetComponent<FingerDownDetector>();
		if (fingerDownDetector != null) {
			fingerDownDetector.OnFingerDown += onFingerDownEvent;
		}

		FingerMotionDetector fingerMotionDetector = GetComponent<FingerMotionDetector>();
		if (fingerMotionDetector != null) {
			fingerMotionDetector.OnFingerMove += onMoveEvent;
		}
	}
	
	private void OnDisable()
	{
		TapRecognizer tapRecognizer = GetComponent<TapRecognizer>();
		if (tapRecognizer != null) {
			tapRecognizer.OnGesture -= onTapEvent;
		}
		
		PinchRecognizer pinchRecognizer = GetComponent<PinchRecognizer>();
		if(pinchRecognizer != null) {
			pinchRecognizer.OnGesture -= onPinchEvent;
		}

		FingerUpDetector fingerUpDetector = GetComponent<FingerUpDetector>();
		if (fingerUpDetector != null) {
			fingerUpDetector.OnFingerUp -= onFingerUpEvent;
		}
		
		FingerDownDetector fingerDownDetector = GetComponent<FingerDownDetector>();
		if (fingerDownDetector != null) {
			fingerDownDetector.OnFingerDown -= onFingerDownEvent;
		}

		FingerMotionDetector fingerMotionDetector = GetComponent<FingerMotionDetector>();
		if (fingerMotionDetector != null) {
			fingerMotionDetector.OnFingerMove -= onMoveEvent;
		}
	}

	private void onFingerDownEvent(FingerDownEvent e) {
		int index = e.Finger.Index;
		Vector2 screenPos = e.Finger.Position;
		Vector3 scenePos = Vector3.zero;
		scenePos.x = screenPos.x;
		scenePos.y = screenPos.y;
		
		// Finger down and up fold the finger index into 0..9.
		index %= 10;
		int count = FingerGestures.Touches.Count;
		
		// A touch on GUI clears the stored position and does not record the finger, so no drag can
		// start from it.
		if (VelteLix.TouchControl.instance.hitGUI(new Vector3(screenPos.x, screenPos.y, 0), true)) {
			_upDownPosition[index] = Vector3.zero;
			
			return;
		}
		_updownFingers[index] = e.Finger;
		_upDownPosition[index] = screenPos;
		// callback
		VelteLix.TouchControl.instance.touchDown(count, index, scenePos);
	}
	
	private void onFingerUpEvent(FingerUpEvent e) {
		int index = e.Finger.Index;
		Vector2 screenPos = e.Finger.Position;
		Vector3 scenePos = Vector3.zero;
		scenePos.x = screenPos.x;
		scenePos.y = screenPos.y;
		
		index %= 10;
		int count = FingerGestures.Touches.Count;

		_updownFingers[index] = null;
		// callback
		VelteLix.TouchControl.instance.touchUp(count, index, scenePos);
		
		// This event reaches onMoveEvent after _updownFingers was cleared, which is what lets its
		// Ended branch close the drag.
		FingerMotionEvent motionEvent = new FingerMotionEvent();
		#pragma warning disable	
		motionEvent.Phase = FingerMotionPhase.Ended;
		#pragma warning restore
		motionEvent.Position = screenPos;
		motionEvent.Finger = e.Finger;
		onMoveEvent(motionEvent);
	}
	
	//点击事件
	private void onTapEvent(TapGesture gesture) {
		// Only single-finger taps pass, so count below is always 1.
		if (gesture == null || gesture.Fingers.Count > 1) {
			return;
		}
		
		int count = gesture.Fingers.Count;
		Vector2 screenPos = gesture.Position;
		Vector3 scenePos = Vector3.zero;
		scenePos.x = screenPos.x;
		scenePos.y = screenPos.y;
		FingerGestures.Finger finger = gesture.Fingers[0];
		int index = finger.Index;
		
		// callback
		VelteLix.TouchControl.instance.click(count, index, scenePos);
		
		//double click
		if (VelteLix.TimeUtil.currentTimeMillis() - _lastClickTime < 300) {
			_clickCount ++;
		} else {
			_clickCount = 1;
		}
		_lastClickTime = VelteLix.TimeUtil.currentTimeMillis();
		
		if (_clickCount == 2) {
			VelteLix.TouchControl.instance.doubleClick();
			_clickCount = 0;
		}
	}
	
	//start move...move...end event
	private void onMoveEvent(FingerMotionEvent e) {
		Vector2 screenPos;
		int index = 0;
		int count;
		
		FingerGestures.Finger finger = e.Finger;
		index = finger.Index;
		count = FingerGestures.Touches.Count;
		screenPos = e.Position;
		Vector3 screenPos2 = new Vector3(screenPos.x, screenPos.y);
		 
		// An Updated event with no recorded origin is treated as a start, so a drag can still
		// begin after an ignored Started.
		if (e.Phase == FingerMotionPhase.Started || (e.Phase == FingerMotionPhase.Updated && VelteLix.MathUtil.comparePosition(_moveDownPosition[index], Vector3.zero))) {
			 
			 if (_updownFingers[index] == null) {
				 return;
			 }
			 
			 // A Started that arrives while a drag is already open is ignored.
			 if (!VelteLix.MathUtil.comparePosition(_moveDownPosition[index], Vector3.zero)) {
				 return;
			 }
			 _moveDownPosition[index] = VelteLix.GameUtil.GetWorldPos(screenPos, 0f);
			 
			 Vector3 p = _moveDownPosition[index];
			 if (VelteLix.TouchControl.instance.hitGUI(new Vector3(screenPos.x, screenPos.y, 0), true)) {
				// A drag that begins over GUI is still reported, but flagged as not movable.
				_canMove[index] = false;
			} else {
				 _canMove[index] = true;
			 }
			VelteLix.TouchControl.instance.moveStart(count, index, screenPos2, p, VelteLix.GameUtil.GetWorldPos(screenPos, 0f), _canMove[index]);
		} else if (e.Phase == FingerMotionPhase.Updated) {
			Vector3 p = _moveDownPosition[index];
			if (VelteLix.MathUtil.comparePosition(p, Vector3.zero)) {
				return;
			}
			long curTime = VelteLix.TimeUtil.currentTimeMillis();
			// Throttles updates to one per 30 ms per finger.
			if (curTime - _lastMoveTime[index] < 30) {
				return;
			}
			_lastMoveTime[index] = curTime;
			VelteLix.TouchControl.instance.move(count, index, screenPos2, p, VelteLix.GameUtil.GetWorldPos(screenPos, 0f), finger.DeltaPosition, _canMove[index]);
		} else if (e.Phase == FingerMotionPhase.Ended) {
			// Motion Ended events that arrive while the finger is still recorded as down are
			// dropped; the one built in onFingerUpEvent comes after the finger is cleared.
			if (_updownFingers[index] != null) {
				return;
			}
			if (VelteLix.MathUtil.comparePosition(_moveDownPosition[index], Vector3.zero)) {
				return;
			}
			Vector3 p = _moveDownPosition[index]; 
			// Resetting to zero before moveEnd readies the slot for the next drag.
			_moveDownPosition[index] = Vector3.zero;
			VelteLix.TouchControl.instance.moveEnd(count, index, screenPos2, p, VelteLix.GameUtil.GetWorldPos(screenPos, 0f), _canMove[index]);
			_canMove[index] = false;
		}
	}
	
	//双指缩放拉近，拉远事件
	private void onPinchEvent(PinchGesture gesture) {
		if (gesture == null) {
			return;
		}
		
		if (gesture.Phase == ContinuousGesturePhase.Started && gesture.Fingers.Count == 2) {
			FingerGestures.Finger finge = gesture.Fingers[0];
			Vector3 screenPos = Vector3.zero;
			screenPos.x = finge.Position.x;
			screenPos.y = finge.Position.y;
			// Pinches that start over GUI never set _pinching, so their updates are ignored.
			if (VelteLix.TouchControl.instance.hitGUI()) {
				return;
			}
			_pinching = true;
		} else if (gesture.Phase == ContinuousGesturePhase.Updated) {			//值越小表示正在向着目标点移动，只缩小距离，不拉高。
			if (!_pinching) {
				return;
			}
			float delta = gesture.Delta;
			delta = -1 * delta;
			VelteLix.TouchControl.instance.zoom(delta);
		} else if (_pinching) {
			_pinching = false;
		}
	}
	
	//双指旋转镜头
	private void onTwistEvent(TwistGesture gesture) {
		if (gesture == null) {
			return;
		}
		
		if (gesture.Phase == ContinuousGesturePhase.Started && gesture.Fingers.Count == 2) {
			_rotating = true;
		} else if (gesture.Phase == ContinuousGesturePhase.Updated) {
			if (!_rotating) {
				return;
			}
			float delta = gesture.DeltaRotation;
			VelteLix.GameData.cameraTarget.transform.Rotate(0, delta, 0);
		} else if (_rotating) {
			_rotating = false;
		}
	}
}
