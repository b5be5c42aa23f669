/*
 * Relays the UI messages OnClick, OnPress and OnSliderChange to dispatcher, reusing the single
 * events object and changing only its type before each dispatch; ExecuteInEditMode lets it run in
 * the editor too.
 */
using UnityEngine;
using VelteLix;

[AddComponentMenu("Game/UI/MonoUIEvent")]
[ExecuteInEditMode]
public class MonoUIEvent : MonoBehaviour {
	public Events events = new Events();
	public EventDispatcher dispatcher = new EventDispatcher();
 
	public HashMap data = new HashMap();
	
	void OnClick () {
		if (dispatcher != null) {
			events.type = Events.MOUSE_CLICK;
			dispatcher.dispatch(events);
		}
	}
	
	void OnPress(bool isDown) {
		if (dispatcher != null) {
			if (isDown) {
				events.type = Events.MOUSE_DOWN;
			} else {
				events.type = Events.MOUSE_UP;
			}
			dispatcher.dispatch(events);
		}
	}
	
	void OnSliderChange() {
		if (dispatcher != null) {
			events.type = Events.SLIDER_CHANGE;
			dispatcher.dispatch(events);
		}
	}
}
