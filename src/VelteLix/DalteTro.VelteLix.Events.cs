/*
 * Defines the event type strings used by the dispatchers and the Events object that carries one
 * event. Listener maps and queued deliveries match the type text by value, so two Events with the
 * same type string reach the same listeners. Every name here maps to a different string.
 */
namespace VelteLix
{
	/*
	 * 事件类型
	 * */
	
	public class Events
	{
		/// <summary>
		/// This is the one type EventDispatcher treats specially: its listeners go to Tick.instance
		/// rather than to the object's own map.
		/// </summary>
		public static string ENTER_FRAME				= "enter_frame";
		public static string PROCESS					= "process";
		public static string COMPLETE					= "complete";
		public static string FIND_PATH_COMPLETE = "find_path_complete";
		public static string LOAD_SCENE_COMPLETE = "load_scene_complete";
		public static string ERROR						= "error";
		
		public static string TIMER						= "timer";

		public static string BOOM_COMPLETE		= "boom_complete";

		//-----------------------
		public static string SOCKET_RECEIVE_ORDER		= "receive_order";
		/// <summary>
		/// The socket values are plain phrases, some containing a space, and they must match
		/// exactly, case included.
		/// </summary>
		public static string SOCKET_CONNECT_SUCCESS	= "connect success";
		public static string SOCKET_CONNECT_ERROR 		= "connect error";
		public static string SOCKET_ERROR					= "socket error";
		public static string SOCKET_CLOSE						= "close";

		//UI

		public static string AWAKE 							= "GoAwake";
		/// <summary>
		/// UI object events share a "Go" prefix. The fields are static but not readonly, so
		/// assigning one changes the key used by every later add and dispatch.
		/// </summary>
		public static string UPDATE 							= "GoUpdate";
		public static string DESTORY 							= "GoDestory";
		public static string MOUSE_DOWN						= "GoMouseDown";
		public static string MOUSE_ENTER 					= "GoMouseEnter";
		public static string MOUSE_EXIT 						= "GoMouseExit";
		public static string MOUSE_OVER 						= "GoMouseOver";
		public static string MOUSE_OUT 						= "GoMouseOut";
		public static string MOUSE_CLICK 						= "GoMouseClick";
		public static string SLIDER_CHANGE					= "SliderChange";
		public static string MOUSE_UP							= "GoMouseUp";

		public static string TASK_COMPLETE = "task_complete";
		public static string TOUCH_DOWN = "touch_down";
		public static string TOUCH_CLICK = "touch_click";
		public static string TOUCH_UP = "touch_up";
		public static string TOUCH_MOVE = "touch_move";
		public static string UI_TOUCH_MOVE = "ui_touch_move";
		public static string TOUCH_MOVE_END = "touch_move_end";
		public static string UI_TOUCH_MOVE_END = "ui_touch_move_end";
		public static string TOUCH_MOVE_START = "touch_move_start";
		public static string UI_TOUCH_MOVE_START = "ui_touch_move_start";
		public static string WAVE_COMPLETE = "wave_complete";
		public static string NEW_WAVE = "new_wave";
		public static string HIT_TARGET = "hit_target";
		public static string ARRIVE_POS = "arrive_pos";
		public static string DEAD = "dead";
		public static string IDLE = "idle";
		public static string ARRIVE = "arrive";
		public static string MOVE_MAP = "move_map";
		public static string ALERT_EVENT = "alert_event";
		public static string SELECT_STONE = "select_stone";
		public static string FIND_RANGE_ROLE = "find_range_role";
		public static string WEIBO_SHOW_COMPLETE = "weibo_show_complete";
		public static string WEIBO_SHOW_ERROR = "weibo_show_error";
		public static string WEIBO_AUTH = "weibo_auth";
		public static string WEIBO_UPLOAD_COMPLETE = "weibo_upload_complete";
		public static string WEIBO_UPLOAD_ERROR = "weibo_upload_error";
		public static string PVP_COMPLETE = "pvp_complete";          
		public static string PATH_COMPLETE = "path_complete";
		public static string WEB_VIEW_LOAD_COMPLETE = "web_view_load_complete";
		public static string WEB_VIEW_LOAD_START = "web_view_load_start";	
		public static string WEB_VIEW_LOAD_ERROR = "web_view_load_error";
		public static string REQUEST_URL_COMPLETE = "request_url_complete";
		public static string REQUEST_URL_ERROR = "request_url_error";
		public static string ADD_SHARE_COMPLETE = "add_share_complete";
		public static string CONFIRM_SELECT = "confirm_select";
		public static string SELECT = "select";
		

		public static string ADD_SHOT = "add_shot";
		public static string PUT_ATTACKER = "put_attacker";

		public static string PRESS_DIR_BUTTON = "press_dir_button";
		public static string UNPRESS_DIR_BUTTON = "unpress_dir_button";
		

		/// <summary>
		/// dispatch looks up this key in the listener map; the empty default reaches only listeners
		/// added under an empty type.
		/// </summary>
		public string type = string.Empty;
		/// <summary>
		/// EventDispatcher neither reads nor sets this; senders fill it in as they need.
		/// </summary>
		public object target = null;
		/// <summary>
		/// Each Events gets its own map for payload values.
		/// </summary>
		public HashMap data = new HashMap();
		public Events()
		{
			
		}
	
	}
}
