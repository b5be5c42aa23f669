using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Touch input of the scene and the camera that it steers. GameFingerEvent hands over the
	/// fingers; they are raised as TOUCH_DOWN, TOUCH_UP and TOUCH_CLICK ("screenPos", "touchIndex",
	/// "count", "worldPos", "go": the first scene object under the finger) and as
	/// TOUCH_MOVE_START, TOUCH_MOVE and TOUCH_MOVE_END (also "startWorldPos", "delta", "canMove";
	/// a drag that began on the GUI raises the UI_ forms). A one-finger drag pans the camera
	/// target so the ground point under the finger stays under it, inside the move range; a pinch
	/// zooms. The zoom runs from 1 (setCameraDH's distance and height, the farthest) down to the
	/// height percent (the nearest).
	/// </summary>
	public class TouchControl : EventDispatcher
	{
		private static TouchControl _instance;

		public bool is2DScene = false;
		/// <summary>
		/// Zoom change for a pinch as long as the screen height.
		/// </summary>
		public float zoomSpeed = 1f;
		/// <summary>
		/// Zoom change a second while gliding to the nearest or farthest zoom.
		/// </summary>
		public float zoomGlideSpeed = 1.5f;

		private bool _started = false;
		private bool _moveEnable = true;
		private bool _zoomEnabled = true;
		private bool _stopMoveScene = false;
		private bool _scrollDragH = false;
		private bool _scrollDragV = false;
		private Rect _scrollDragRect = new Rect(0, 0, 0, 0);
		private string _cameraKind = GameConstants.CameraPerspective;
		private float _maxDistance = 30f;
		private float _maxHeight = 30f;
		private float _nearPercent = 1f;
		private float _zoom = 1f;
		private float _zoomTo = 1f;
		private bool _hasMoveRange = false;
		private Rect _moveRange = new Rect(0, 0, 0, 0);
		private Vector3 _lastScreenPos = Vector3.zero;
		private bool _dragInScrollRect = false;

		public TouchControl()
		{
		}

		public static TouchControl instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new TouchControl();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Starts taking touches and gliding the zoom.
		/// </summary>
		public void start()
		{
			if(_started)
			{
				return;
			}
			_started = true;
			addEventListener(Events.ENTER_FRAME, new Dispatcher.Method(enterFrame));
		}

		public void setMoveEnable(bool enable)
		{
			_moveEnable = enable;
		}

		public void setZoomEnabled(bool enable)
		{
			_zoomEnabled = enable;
		}

		/// <summary>
		/// While true, drags do not pan the camera (the touches are still raised), e.g. while a
		/// building or a road is being dragged.
		/// </summary>
		public void setStopMoveScene(bool stop)
		{
			_stopMoveScene = stop;
		}

		/// <summary>
		/// A drag that starts inside rect (screen pixels) pans only along the allowed axes:
		/// horizontal (x) and vertical (depth in 3D, y in 2D); false on both turns it off.
		/// </summary>
		public void setScrollViewDragEnabled(bool horizontal, bool vertical, Rect rect)
		{
			_scrollDragH = horizontal;
			_scrollDragV = vertical;
			_scrollDragRect = rect;
		}

		/// <summary>
		/// GameConstants.CameraPerspective or CameraOrthographic, set on the scene camera.
		/// </summary>
		public void setCameraKind(string kind)
		{
			_cameraKind = kind;
			Camera camera = GameData.camera;
			if(camera != null)
			{
				camera.orthographic = kind == GameConstants.CameraOrthographic;
			}
			applyZoom();
		}

		/// <summary>
		/// Distance and height of the camera behind its target at the farthest zoom, and the zoom
		/// to be at now (1 = farthest).
		/// </summary>
		public void setCameraDH(float distance, float height, float zoom)
		{
			_maxDistance = distance;
			_maxHeight = height;
			_zoom = clampZoom(zoom);
			_zoomTo = _zoom;
			applyZoom();
		}

		/// <summary>
		/// The nearest zoom, as a part of the farthest distance and height: 0.3 comes in to 30 %.
		/// </summary>
		public void setHeightPercent(float percent)
		{
			_nearPercent = Mathf.Clamp(percent, 0.01f, 1f);
			_zoom = clampZoom(_zoom);
			_zoomTo = clampZoom(_zoomTo);
			applyZoom();
		}

		/// <summary>
		/// Puts the camera at its place behind the target now.
		/// </summary>
		public void setCameraToPosition()
		{
			applyZoom();
			if(GameData.followTarget != null)
			{
				GameData.followTarget.setCameraToPosition();
			}
		}

		/// <summary>
		/// Where a drag may take the camera target: x from range.xMin to xMax, and depth (z in 3D,
		/// y in 2D) from range.yMin to yMax. A target placed outside it stays until dragged.
		/// </summary>
		public void setMoveRange(Rect range)
		{
			_moveRange = range;
			_hasMoveRange = true;
		}

		/// <summary>
		/// To the farthest zoom: at once, or else gliding there over the next frames.
		/// </summary>
		public void setMaxDistance(bool now)
		{
			zoomTo(1f, now);
		}

		/// <summary>
		/// To the nearest zoom: at once, or else gliding there over the next frames.
		/// </summary>
		public void setMinDistance(bool now)
		{
			zoomTo(_nearPercent, now);
		}

		/// <summary>
		/// The zoom now: 1 at the farthest; in a 2D scene, world units a screen pixel shows.
		/// </summary>
		public float cameraSize
		{
			get { return _zoom; }
		}

		public string cameraKind
		{
			get { return _cameraKind; }
		}

		public bool moveEnable
		{
			get { return _moveEnable; }
		}

		public bool zoomEnabled
		{
			get { return _zoomEnabled; }
		}

		/// <summary>
		/// Whether the last touch position is on the GUI.
		/// </summary>
		public bool hitGUI()
		{
			return hitGUI(_lastScreenPos, true);
		}

		/// <summary>
		/// Whether screenPos is on a GUI collider under the NGUI camera; uiLayerOnly counts only
		/// colliders on GameConstants.uiLayer.
		/// </summary>
		public bool hitGUI(Vector3 screenPos, bool uiLayerOnly)
		{
			if(GameData.ngui2DCamera == null)
			{
				return false;
			}
			Camera camera = GameData.ngui2DCamera.GetComponent<Camera>();
			if(camera == null)
			{
				return false;
			}
			RaycastHit[] hits = Physics.RaycastAll(camera.ScreenPointToRay(screenPos), Mathf.Infinity);
			foreach(RaycastHit hit in hits)
			{
				if(hit.collider == null)
				{
					continue;
				}
				if(!uiLayerOnly || hit.collider.gameObject.layer == GameConstants.uiLayer)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Scene objects under the last touch position, nearest first; null when none.
		/// </summary>
		public GameObject[] getHitGameObjectList()
		{
			return getHitGameObjectList(_lastScreenPos);
		}

		public void touchDown(int count, int index, Vector3 scenePos)
		{
			raiseTouch(Events.TOUCH_DOWN, count, index, scenePos);
		}

		public void touchUp(int count, int index, Vector3 scenePos)
		{
			raiseTouch(Events.TOUCH_UP, count, index, scenePos);
		}

		public void click(int count, int index, Vector3 scenePos)
		{
			raiseTouch(Events.TOUCH_CLICK, count, index, scenePos);
		}

		/// <summary>
		/// Glides between the nearest and the farthest zoom, while zooming is enabled.
		/// </summary>
		public void doubleClick()
		{
			if(!_started || !_zoomEnabled)
			{
				return;
			}
			zoomTo(_zoomTo > (1f + _nearPercent) / 2f ? _nearPercent : 1f, false);
		}

		public void moveStart(int count, int index, Vector3 screenPos, Vector3 startWorldPos, Vector3 worldPos, bool canMove)
		{
			if(!_started)
			{
				return;
			}
			_lastScreenPos = screenPos;
			_dragInScrollRect = (_scrollDragH || _scrollDragV) && _scrollDragRect.Contains(new Vector2(screenPos.x, screenPos.y));
			raiseMove(canMove ? Events.TOUCH_MOVE_START : Events.UI_TOUCH_MOVE_START, count, index, screenPos, startWorldPos, worldPos, Vector2.zero, canMove);
		}

		public void move(int count, int index, Vector3 screenPos, Vector3 startWorldPos, Vector3 worldPos, Vector2 delta, bool canMove)
		{
			if(!_started)
			{
				return;
			}
			_lastScreenPos = screenPos;
			if(canMove && count <= 1)
			{
				pan(startWorldPos - worldPos);
			}
			raiseMove(canMove ? Events.TOUCH_MOVE : Events.UI_TOUCH_MOVE, count, index, screenPos, startWorldPos, worldPos, delta, canMove);
		}

		public void moveEnd(int count, int index, Vector3 screenPos, Vector3 startWorldPos, Vector3 worldPos, bool canMove)
		{
			if(!_started)
			{
				return;
			}
			_lastScreenPos = screenPos;
			_dragInScrollRect = false;
			raiseMove(canMove ? Events.TOUCH_MOVE_END : Events.UI_TOUCH_MOVE_END, count, index, screenPos, startWorldPos, worldPos, Vector2.zero, canMove);
		}

		/// <summary>
		/// Pinch: a positive delta (fingers closing, in pixels) zooms out, a negative one in.
		/// </summary>
		public void zoom(float delta)
		{
			if(!_started || !_zoomEnabled)
			{
				return;
			}
			_zoom = clampZoom(_zoom + delta / Mathf.Max(Screen.height, 1) * zoomSpeed);
			_zoomTo = _zoom;
			applyZoom();
			setCameraToPositionIfFollowing();
		}

		private void enterFrame(Events evt)
		{
			if(_zoom == _zoomTo)
			{
				return;
			}
			_zoom = Mathf.MoveTowards(_zoom, _zoomTo, zoomGlideSpeed * Time.deltaTime);
			applyZoom();
			setCameraToPositionIfFollowing();
		}

		/// <summary>
		/// Moves the camera target by offset on the ground plane, within the scroll axes and the
		/// move range.
		/// </summary>
		private void pan(Vector3 offset)
		{
			if(!_moveEnable || _stopMoveScene || GameData.cameraTarget == null)
			{
				return;
			}
			if(is2DScene)
			{
				offset.z = 0;
			}
			else
			{
				offset.y = 0;
			}
			if(_dragInScrollRect)
			{
				if(!_scrollDragH)
				{
					offset.x = 0;
				}
				if(!_scrollDragV)
				{
					if(is2DScene)
					{
						offset.y = 0;
					}
					else
					{
						offset.z = 0;
					}
				}
			}
			GameData.cameraTarget.transform.position += offset;
			clampTarget();
		}

		private void clampTarget()
		{
			if(!_hasMoveRange || GameData.cameraTarget == null)
			{
				return;
			}
			Vector3 position = GameData.cameraTarget.transform.position;
			position.x = Mathf.Clamp(position.x, _moveRange.xMin, _moveRange.xMax);
			if(is2DScene)
			{
				position.y = Mathf.Clamp(position.y, _moveRange.yMin, _moveRange.yMax);
			}
			else
			{
				position.z = Mathf.Clamp(position.z, _moveRange.yMin, _moveRange.yMax);
			}
			GameData.cameraTarget.transform.position = position;
		}

		private void zoomTo(float zoom, bool now)
		{
			_zoomTo = clampZoom(zoom);
			if(now)
			{
				_zoom = _zoomTo;
				applyZoom();
			}
		}

		private float clampZoom(float zoom)
		{
			return Mathf.Clamp(zoom, _nearPercent, 1f);
		}

		/// <summary>
		/// Hands the zoomed distance and height to the follow target, and in a 2D or orthographic
		/// view the zoom to the camera's size.
		/// </summary>
		private void applyZoom()
		{
			FollowTarget followTarget = GameData.followTarget;
			if(followTarget != null)
			{
				followTarget.maxDistance = _maxDistance;
				followTarget.maxHeight = _maxHeight;
				followTarget.distance = _maxDistance * _zoom;
				followTarget.height = _maxHeight * _zoom;
				followTarget.is2DScene = is2DScene;
			}
			Camera camera = GameData.camera;
			if(camera != null && camera.orthographic)
			{
				camera.orthographicSize = Screen.height * 0.5f * _zoom;
			}
		}

		private void setCameraToPositionIfFollowing()
		{
			if(GameData.followTarget != null && !GameData.followTarget.isStopFollow())
			{
				GameData.followTarget.setCameraToPosition();
			}
		}

		private GameObject[] getHitGameObjectList(Vector3 screenPos)
		{
			Camera camera = GameData.camera;
			if(camera == null)
			{
				return null;
			}
			List<RaycastHit> hits = new List<RaycastHit>(Physics.RaycastAll(camera.ScreenPointToRay(screenPos), Mathf.Infinity));
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			List<GameObject> list = new List<GameObject>();
			foreach(RaycastHit hit in hits)
			{
				if(hit.collider != null && !list.Contains(hit.collider.gameObject))
				{
					list.Add(hit.collider.gameObject);
				}
			}
			return list.Count == 0 ? null : list.ToArray();
		}

		private void raiseTouch(string type, int count, int index, Vector3 scenePos)
		{
			if(!_started)
			{
				return;
			}
			_lastScreenPos = scenePos;
			Vector2 screenPos = new Vector2(scenePos.x, scenePos.y);
			GameObject[] gos = getHitGameObjectList(scenePos);
			Events evt = new Events();
			evt.type = type;
			evt.target = this;
			evt.data.put("screenPos", screenPos);
			evt.data.put("touchIndex", index);
			evt.data.put("count", count);
			evt.data.put("worldPos", GameUtil.GetWorldPos(screenPos, 0f));
			evt.data.put("go", gos == null ? null : gos[0]);
			dispatch(evt);
		}

		private void raiseMove(string type, int count, int index, Vector3 screenPos, Vector3 startWorldPos, Vector3 worldPos, Vector2 delta, bool canMove)
		{
			Events evt = new Events();
			evt.type = type;
			evt.target = this;
			evt.data.put("screenPos", new Vector2(screenPos.x, screenPos.y));
			evt.data.put("touchIndex", index);
			evt.data.put("count", count);
			evt.data.put("worldPos", worldPos);
			evt.data.put("startWorldPos", startWorldPos);
			evt.data.put("delta", delta);
			evt.data.put("canMove", canMove);
			dispatch(evt);
		}
	}
}
