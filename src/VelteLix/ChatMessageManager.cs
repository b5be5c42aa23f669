/*
 * Scrolls chat messages from right to left as pooled labels under a parent object; messages arrive
 * through addTask on the singleton. Each new label starts just after the previous one and moves on
 * every ENTER_FRAME tick until it passes the left edge. It then goes back to GamePool, and tick
 * unsubscribes once the list is empty. The Timer started in init, and refresh, both call
 * timerHandler, which shows the background only while messages are queued.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	public class ChatMessageManager : EventDispatcher
	{
		private static ChatMessageManager _instance;
		private List<MoveLabelBean> _taskList;
		//label的父容器
		private GameObject _parentGo;
		private GameObject _bgGo;
		private Timer _timer;


		//间隔
		private float _space = 30;
		//最大消息数
		private int _maxMsgCount = 20;
		//速度，向左的负数
		private float _speed = -80;

		public ChatMessageManager ()
		{
			init ();
		}


		public static ChatMessageManager instance {
			get {
				if (_instance == null) {
					_instance = new ChatMessageManager ();
				}
		
				return _instance;
			}
		}

		private void init ()
		{
			_taskList = new List<MoveLabelBean> ();
			_timer = new Timer (100, 0);
			_timer.addEventListener (Events.TIMER, this.timerHandler);
			_timer.start ();
		}

		public void refresh ()
		{
			timerHandler (null);
		}

		private void timerHandler (Events evt)
		{
			if (_taskList.Count == 0) {
				if (_bgGo != null && _bgGo.activeSelf == true) {
					GameObjectUtil.hide (_bgGo);
				}
			} else {
				if (_bgGo != null && _bgGo.activeSelf == false) {
					GameObjectUtil.show (_bgGo);
				}
			}
		}

		private void tick (Events evt)
		{
			if (_taskList.Count == 0) {
				removeEventListener (Events.ENTER_FRAME, this.tick);

				if (_bgGo != null) {
					GameObjectUtil.hide (_bgGo);
				}
				return;
			}
	
			MoveLabelBean moveLabelBean;
			Vector3 tempPos = Vector3.zero;
			float tempPosX; 
			for (int i = 0; i < _taskList.Count; i++) {
				moveLabelBean = _taskList [i];
				if (moveLabelBean == null || moveLabelBean.label == null) {
					continue;
				}
		
				// Position comes from elapsed time rather than per-frame steps: x = startPos.x +
				// (getTimer() - startTime) * _speed. With _speed negative, labels drift left at a
				// steady rate.
				tempPosX = moveLabelBean.startPos.x + (getTimer () - moveLabelBean.startTime) * _speed;
	
				tempPos.x = tempPosX;	
				moveLabelBean.label.transform.localPosition = tempPos;
				if (tempPos.x <= moveLabelBean.targetPos.x) {
					//走完了
					_taskList.Remove (moveLabelBean);
					GamePool.instance.gcGameObject (moveLabelBean.label.gameObject);
					// Step back after a removal so the item that shifted into slot i is not
					// skipped.
					i--;
				}
			}
		}

		public void setBgGo (GameObject go)
		{
			_bgGo = go;
			if (_taskList.Count == 0 && _bgGo != null) {
				GameObjectUtil.hide (_bgGo);
			}
		}

		public void setParentGo (GameObject go)
		{
			_parentGo = go;
		}

		public void addTask (string msg)
		{
			msg = StringUtil.chgSpace (msg);
			if (msg == string.Empty) {
				return;
			}

			// The check runs before adding, so the list can hold up to _maxMsgCount + 1 labels;
			// any message beyond that is dropped.
			if (_taskList.Count > _maxMsgCount) {
				Debug.Log ("chat msg count > " + _maxMsgCount);
				return;
			}
		
			GameObject labelGo = GamePool.instance.createGameObject ("ChatRunLabelItem");
			if (labelGo == null) {
				Debug.Log ("labelGo is null");
				return;
			}
			GameObjectUtil.show (labelGo);

			UILabel label = labelGo.GetComponent<UILabel> ();
			if (label == null) {
				Debug.Log ("label is null");
				return;
			}
			label.text = msg;
			// setParentGo must have been called before the first addTask.
			label.transform.parent = _parentGo.transform;
			label.transform.localPosition = new Vector3 (0, 0, -1);
			label.MakePixelPerfect ();

			MoveLabelBean moveLabelBean = new MoveLabelBean ();
			moveLabelBean.label = label;
			moveLabelBean.width = (int)(label.relativeSize.x * label.transform.localScale.x);
	
			MoveLabelBean tempBean;
			if (_taskList.Count > 0) {
				tempBean = _taskList [_taskList.Count - 1];
				float tempX = tempBean.label.transform.localPosition.x + tempBean.width; 
		
				// The label starts at the right half-width edge, or further right if the previous
				// label still reaches past that edge. Example: Screen.width 800 and a previous
				// label at 350 with width 100 give 450 ≥ 400, so the new start is 480.
				if (tempX < (Screen.width / 2)) {
					moveLabelBean.startPos.x = (Screen.width / 2);
				} else {
					moveLabelBean.startPos.x = tempX + _space;
				}
			} else {
				moveLabelBean.startPos.x = (Screen.width / 2);
			}
			moveLabelBean.label.transform.localPosition = moveLabelBean.startPos;
	
			moveLabelBean.startTime = getTimer ();
	
			_taskList.Add (moveLabelBean);
	
			// The target is the left edge minus the label's width and the gap, so the label is
			// fully out of view when it is removed.
			moveLabelBean.targetPos.x = -(Screen.width / 2) - moveLabelBean.width - _space;
			addEventListener (Events.ENTER_FRAME, this.tick);

			if (_bgGo != null) {
				GameObjectUtil.show (_bgGo);
			}
		}
	}

	/// <summary>
	/// Holds the scroll state of one label; only the x parts of startPos and targetPos are used.
	/// </summary>
	public class MoveLabelBean
	{
		public UILabel label;
		public int width;
		public Vector3 startPos = Vector3.zero;
		public Vector3 targetPos = Vector3.zero;
		public float startTime = 0.0f;

		public MoveLabelBean ()
		{

		}
	}
}
