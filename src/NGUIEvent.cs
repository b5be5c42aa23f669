/*
 * Relays OnClick, OnPress and OnSliderChange to dispatcher, overwriting the type of one shared
 * events object for each message before dispatching it. It also carries three public screen-fill
 * flags and a data map, and ExecuteInEditMode lets it run in the editor.
 */
using UnityEngine;
using VelteLix;

[AddComponentMenu("Game/UI/NGUIEvent")]
[ExecuteInEditMode]
public class NGUIEvent : MonoBehaviour {
	public bool fillFullScreen;					//是否充满整个顶层的容器，包括可见区与不可见区
	public bool fillVertical;					//是否按宽度充满屏幕可视区域，超出部分在容器中不可视
	public bool fillScreenWindow;				//游戏总容器可见区，不可见区域作为一个固定大小
	
	public Events events = new Events();
	public EventDispatcher dispatcher = new EventDispatcher();
 
	public HashMap data = new HashMap();
	// Use this for initialization
	void Start () {
	}
	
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
