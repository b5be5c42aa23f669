/*
 * Singleton notice layer with two modes. A top-window alert slides a banner in from a computed
 * hidden position, keeps it until the delay timer fires, then slides it out and hides the layer
 * when the hide timer fires. A pop-up alert takes a pooled text label and queues it. A timer takes
 * one queued label per tick and moves and fades it in steps through BatchManager tasks, and the
 * last step returns the label to the pool.
 */
namespace VelteLix
{
	using UnityEngine;
	using System.Collections.Generic;
	
	public class PushMessageModule : ModuleInterfaceNGUI
	{
		private static PushMessageModule _instance;
		
		private Rect _rect;
		private Timer _delayTimer;
		private Timer _hideTimer;
		private Timer _popUpTextTimer;
		private List<GameObject> _popUpGoList;
		
		private PushMessageView _root;
		private Vector3 _showPos;
		private Vector3 _hidePos;
		private Vector3 _topPos;
		private Vector3 _lowerPos;
		/// <summary>
		/// Makes checkPos compute the show and hide positions only once, from the first layout it
		/// sees.
		/// </summary>
		private bool _posChecked;
		
		public PushMessageModule()
		{
			init();
		}
		public static PushMessageModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new PushMessageModule();
				}
				return _instance;
			}
		}
		
		
		private void init()
		{
			initWindow("PushMessageView");
			
			
			_root = (PushMessageView)view;
			_root.layer = NUIInterface.PushMessageLayer;
			
			_delayTimer = new Timer(3000, 0);
			_hideTimer = new Timer(2000, 0);
			_popUpTextTimer = new Timer(500, 0);
			_popUpTextTimer.addEventListener(Events.TIMER, popUpTextTimerHandler);
			
			_popUpGoList = new List<GameObject>();
			
			hide();
		}
		
		/// <summary>
		/// Ends the banner cycle: both timers are detached and stopped before the layer is hidden,
		/// so the next alert starts from stopped timers.
		/// </summary>
		private void hideTimerHandler(Events evt)
		{

			_delayTimer.removeEventListener(Events.TIMER, timerHandler);
			_delayTimer.reset();
			_delayTimer.stop();
			
			_hideTimer.removeEventListener(Events.TIMER, hideTimerHandler);
			_hideTimer.reset();
			_hideTimer.stop();
			
			hide();

		}
		/// <summary>
		/// When the delay ends, the banner slides to _hidePos over 0.4 and the hide timer starts;
		/// the layer itself is hidden only when that timer fires.
		/// </summary>
		private void timerHandler(Events evt)
		{
			_delayTimer.removeEventListener(Events.TIMER, timerHandler);
			_delayTimer.reset();
			_delayTimer.stop();
			
			_hideTimer.addEventListener(Events.TIMER, hideTimerHandler);
			_hideTimer.reset();
			_hideTimer.start();
			
			iTween.MoveTo(_root.WindowContainer.gameObject, 
				iTween.Hash("position", _hidePos, "easetype", iTween.EaseType.easeInQuad , "time", 0.4f));
		}
		
		public override void show()
		{
			base.showNoSetCamera();
		}

		public override void hide()
		{
			base.hide();
		}
		
		/// <summary>
		/// The hidden position mirrors the background bottom's offset to the other side of the
		/// container. Example: a container y of 100 and a bottom y of 60 give a hidden y of 100 -
		/// (60 - 100) = 140.
		/// </summary>
		private void checkPos()
		{
		    if(_posChecked)
		    {
		        return;
		    }
		    Vector3 oldPos = _root.WindowContainer.gameObject.transform.position;
		    Vector3 bgBottomPos = _root.WindowBGBottom.gameObject.transform.position;
		    Vector3 newPos = bgBottomPos;
		    newPos.y = oldPos.y - (bgBottomPos.y - oldPos.y);

		    _showPos = oldPos;
		    _hidePos = newPos;
		    _posChecked = true;
		}
		
		public void alert(string msg)
		{
		    alert(msg, false);
		}
		
		/// <summary>
		/// The banner text is cut with StringUtil.subString at 21. Starting the delay timer and
		/// stopping the hide timer restarts the cycle even while a banner is already showing.
		/// </summary>
		public void alert(string msg, bool topWindowAlert)
		{
			if(topWindowAlert == true)
			{
				msg = StringUtil.subString(msg, 21);
				checkPos();
				show();
				
				GameObjectUtil.hide(_root.PopUpContainer.gameObject);
				
				_root.WindowContainer.gameObject.transform.position = _hidePos;
				iTween.MoveTo(_root.WindowContainer.gameObject, 
					iTween.Hash("position", _showPos, "easetype", iTween.EaseType.easeInQuad , "time", 0.4f));

				_root.AlertText.text = msg;

				_delayTimer.addEventListener(Events.TIMER, timerHandler);
				_delayTimer.reset();
				_delayTimer.start();
				
				_hideTimer.removeEventListener(Events.TIMER, hideTimerHandler);
				_hideTimer.reset();
				_hideTimer.stop();
			}
			else
			{
				GameObject go = GamePool.instance.createGameObject("AlertTextItem");
				if(go == null)
				{
					return;
				}
				UILabel label = go.GetComponent<UILabel>();
				if(label == null)
				{
					return;
				}
			
				// With five labels waiting in the queue, any further request returns here.
				if(_popUpGoList.Count > 4)
				{
				    return;
				}
			
				show();
				GameObjectUtil.hide(_root.WindowContainer.gameObject);
				
				label.text = msg;
				label.CheckLayer();
				label.MakePixelPerfect();
				
				go.transform.parent = _root.PopUpContainer.transform;
		
				if(_popUpTextTimer.running == false)
				{
					_popUpTextTimer.start();
				}
				
				_popUpGoList.Add(go);
				// Sets alpha to 1 with zero duration; popUpWaitStepComplete fades labels to 0
				// before they return to the pool.
				TweenAlpha.Begin(go, 0, 1);
				
				// Example: a top y of 40 and a lower y of 10 give 10 + 30 × 0.6 = 28. Afterwards
				// both fields are set to this label's position with z -2.
				Vector3 pos = _topPos;

				pos.y = (_topPos.y - _lowerPos.y) * 0.6f + _lowerPos.y;

				go.transform.localPosition = pos;

				_topPos = go.transform.localPosition;
				_topPos.z = -2;
				_lowerPos = go.transform.localPosition;
				_lowerPos.z = -2;
			}
		}
		
		/// <summary>
		/// Each tick shows one queued label, places it at the 0.6 point between _lowerPos and
		/// _topPos, tweens it to the 0.75 point over 0.5 and schedules popUpWaitStepComplete after
		/// 1.7. An empty queue stops the timer, and alert starts it again.
		/// </summary>
		private void popUpTextTimerHandler(Events evt)
		{
			float time = 0.5f;

			if(_popUpGoList.Count == 0)
			{
				_popUpTextTimer.stop();
				return;
			}
			GameObject go = _popUpGoList[0];
			_popUpGoList.Remove(go);
			
			if(go == null)
			{
				return;
			}
			
			GameObjectUtil.show(go);
			
			UILabel label = go.GetComponent<UILabel>();
			label.MakePixelPerfect();
			
			Vector3 position;
			position = _topPos;
			position.y = (_topPos.y - _lowerPos.y) * 0.6f + _lowerPos.y;
			go.transform.localPosition = position;
			
			position = _topPos;
			position.y = (_topPos.y - _lowerPos.y) * 0.75f + _lowerPos.y;
			
			TweenPosition.Begin(go, time, position);
			
			Events param = new Events();
			param.data.put("go", go);
			BatchManager.instance.addTask(param, popUpWaitStepComplete, time + 1.2f, false);
		}
	
		/// <summary>
		/// Second step: the label tweens to the 0.9 point while fading to alpha 0 over 0.5, and
		/// popUpComplete is scheduled after 2 to return it to the pool.
		/// </summary>
		private void popUpWaitStepComplete(Events evt)
		{
			GameObject go = (GameObject)evt.data.get("go");
			if(go == null)
			{
				return;
			}
			
			float time = 0.5f;
			Vector3 position = _topPos;
			position.y = (_topPos.y - _lowerPos.y) * 0.9f + _lowerPos.y;
			TweenPosition.Begin(go, time, position);
			TweenAlpha.Begin(go, time, 0);
			
			Events param = new Events();
			param.data.put("go", go);
			BatchManager.instance.addTask(param, popUpComplete, 2, false);
		}
		
		private void popUpComplete(Events evt)
		{
			if(evt == null || evt.data == null)
			{
				Debug.Log("evt is null");
				return;
			}
			GameObject go = (GameObject)evt.data.get("go");
			if(go == null)
			{
				Debug.Log("go is null");
				return;
			}
			GamePool.instance.gcGameObject(go);
		}
	}
}
