/*
 * Shows a chat bubble on the UI layer at a world point projected to UI coordinates, and can keep
 * it over a moving transform. The constructor takes a pooled ChatCloudItem, parents it under the
 * talk panel, adds the instance to the static playerList and schedules a fallback free. play sets
 * the text, places and clamps the bubble, and starts a fade-in. The fade-in's scheduled callbacks
 * fade the bubble out and call free, which unregisters the instance, pools the object and cancels
 * the timer and tasks.
 */
namespace VelteLix
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class ChatCloud2DEffectPlayer : EventDispatcher
	{
		/// <summary>
		/// Set by free so that later calls do nothing, whether they come from the fallback task,
		/// the fade-out, an empty message or closeAllChatCloud.
		/// </summary>
		private bool _isFree = false;
		private GameObject _go = null;
		private UILabel _message = null;
		private UISprite _bg = null;
		private UIPanel _panel = null;
		private Transform _followTransfrom = null;
		private Vector3 _targetPos = Vector3.zero;
		private Timer _timer;
		/// <summary>
		/// Root scale times BG sprite scale; setChatItemPosition uses this pair to keep the box on
		/// screen.
		/// </summary>
		private float _itemWidth;
		private float _itemHeight;
		private float _displayDelay = 2.5f;
		private float _localScale = 1f;
		private float _borderWidth = 30f;
		
		public ChatCloud2DEffectPlayer()
		{
			_go = GamePool.instance.createGameObject("ChatCloudItem");
			// A failed lookup here or below leaves _message null, so play stops at its null check.
			if (_go == null)
			{
				Debug.Log("ChatCloudItem is null");
				return;
			}
			
			GameObjectUtil.show(_go);
			GameObjectUtil.changeLayer(_go, GameConstants.uiLayer);
			
			GameObject messageGo = GameObjectUtil.findChild(_go, "Message");
			if (messageGo == null)
			{
				Debug.Log("message go is null");
				return;
			}
			GameObject bgGo = GameObjectUtil.findChild(_go, "BG");
			if (bgGo == null)
			{
				Debug.Log("BG go is null");
				return;
			}
			_bg = bgGo.GetComponent<UISprite>();
			_message = messageGo.GetComponent<UILabel>();
			_panel = _go.GetComponent<UIPanel>();
			_panel.alpha = 1f;
			_go.transform.parent = GameData.ThreeDTalkPanel.transform;
			_go.transform.localPosition = Vector3.zero;
			_go.transform.localScale = Vector3.one;
			_go.transform.localRotation = Quaternion.Euler(Vector3.zero);
			
			playerList.Add(this);
			
			_timer = new Timer(200, 0);	// 5fps
			_timer.addEventListener(Events.TIMER, new Dispatcher.Method(update));
			
			// Fallback free, passed 4 in the same delay parameter as the fade tasks; the default
			// fade chain totals 0.1*2 + 2.5 + 0.07 = 2.77.
			BatchManager.instance.addTask(null, new Dispatcher.Method(timerHandler), 4, true);
		}
		
		public static List<ChatCloud2DEffectPlayer> playerList = new List<ChatCloud2DEffectPlayer>();
		
		private void timerHandler(Events evt)
		{
			free();
		}
		
		public Transform followTransfrom
		{
			get
			{
				return _followTransfrom;
			}
		}
		
		// 创建头顶对话的Item
		public void play(string str, Vector3 destPos, Transform followT = null, float delay = 0)
		{
			str = StringUtil.chgSpace(str);
			if (str == string.Empty)
			{
				Debug.Log("talk message is null");
				free();
				return;
			}
			
			if (_go == null || _message == null)
			{
				Debug.Log("_go or _message is null!");
				return;
			}
			
			// A zero or negative delay keeps the previous value, which is 2.5 at first.
			if (delay > 0)
			{
				_displayDelay = delay;
			}
			
			Debug.Log("Play ChatCloud:" + (followT != null ? followT.name : "null") + " Str:" + str);
			if (followT != null)
			{
				// With a HeadPoint child the bubble follows that child. Otherwise it is pinned 2.3
				// units above the transform and followT becomes null, so later movement is not
				// tracked.
				GameObject cloudPoint = GameObjectUtil.findChild(followT.gameObject, "HeadPoint");
				if (cloudPoint != null)
				{
					followT = cloudPoint.transform;
					destPos = followT.transform.position;
				}
				else
				{
					destPos = followT.position;
					destPos.y += 2.3f;
					followT = null;
				}
			}
			_followTransfrom = followT;
			_targetPos.x = destPos.x;
			_targetPos.y = destPos.y;
			_targetPos.z = destPos.z;
			
			if (_message != null)
			{
				_message.text = str;
			}
			// Set before the sizes below, because they read the current root scale.
			_go.transform.localScale = Vector3.one * _localScale;
			
			_itemWidth = _go.transform.localScale.x * _bg.transform.localScale.x;
			_itemHeight = _go.transform.localScale.y * _bg.transform.localScale.y;
			
			setChatItemPosition(_go, GameUtil.WorldToUIPosition(_targetPos));
			
			scaleTween();
			
			if (GameData.is25D == false)
			{
				_timer.start();
			}
		}
		
		// 使头顶对话Item不要超出屏幕
		private void setChatItemPosition(GameObject go, Vector3 uiPos)
		{
			// UI y runs from 0 at the top down to -normalScreenH, and the box is clamped inside
			// with _borderWidth kept clear vertically. The right-edge check runs before the left
			// one, so an item wider than the screen lands at x 0. Example with height 100: y -40
			// gives -40 + 100 > -30, so y becomes -130.
			if (uiPos.x + _itemWidth > GameConstants.normalScreenW)
			{
				uiPos.x = GameConstants.normalScreenW - _itemWidth;
			}
			if (uiPos.x < 0)
			{
				uiPos.x = 0;
			}
			if (uiPos.y + _itemHeight > -_borderWidth)
			{
				uiPos.y = -(_itemHeight + _borderWidth);
			}
			if (uiPos.y < -(GameConstants.normalScreenH - _borderWidth))
			{
				uiPos.y = -(GameConstants.normalScreenH - _borderWidth);
			}
			go.transform.localPosition = uiPos;
		}
		
		private void scaleTween()
		{
			if (_go == null || _panel == null)
			{
				return;
			}
			float fadeInTime = 0.1f;
			float delay =  _displayDelay;
			fadeInTime = 0.1f;
			if (_panel != null)
			{
				// TweenAlpha.Begin tweens from the current alpha, so alpha is reset to 0 to get a
				// fade from invisible.
				_panel.alpha = 0f;
			}
			TweenAlpha.Begin(_go, fadeInTime, 1);
			
			BatchManager.instance.addTask(null, new Dispatcher.Method(scaleTweenComplete), fadeInTime * 2 + delay, true);
		}
		
		private void scaleTweenComplete(Events evt)
		{
			if (_go == null)
			{
				return;
			}
			float fadeOutTime = 0.07f;
			TweenAlpha.Begin(_go, fadeOutTime, 0);
			
			BatchManager.instance.addTask(null, new Dispatcher.Method(alphaComplete), fadeOutTime, true);
		}
		
		private void alphaComplete(Events evt)
		{
			free();
		}
		
		public void free()
		{
			if (_isFree)
			{
				Debug.Log("Already free");
				return;
			}
			_isFree = true;
			playerList.Remove(this);
			_go.transform.localPosition = new Vector3(0, 3000, 0);
			GamePool.instance.gcGameObject(_go);
			_go = null;
			_panel = null;
			_followTransfrom = null;
			_message = null;
			
			// New Dispatcher.Method instances match the ones added earlier, because C# delegates
			// with the same target and method compare equal.
			removeEventListener(Events.ENTER_FRAME, new Dispatcher.Method(update));
			if (_timer != null)
			{
				_timer.stop();
				_timer.removeEventListener(Events.TIMER, new Dispatcher.Method(update));
			}
			BatchManager.instance.removeTask(new Dispatcher.Method(timerHandler));
			BatchManager.instance.removeTask(new Dispatcher.Method(alphaComplete));
			BatchManager.instance.removeTask(new Dispatcher.Method(scaleTweenComplete));
		}
		
		public Vector3 position
		{
			get
			{
				return _targetPos;
			}
		}
		
		private void update(Events evt)
		{
			if (_isFree)
			{
				removeEventListener(Events.ENTER_FRAME, new Dispatcher.Method(update));
				return;
			}
			if (_go == null || GameData.camera == null)
			{
				return;
			}
			if (_followTransfrom != null)
			{
				_targetPos = _followTransfrom.position;
				Vector3 pos = GameUtil.WorldToUIPosition(_targetPos);
				setChatItemPosition(_go, pos);
			}
		}
		
		public static void closeAllChatCloud()
		{
			List<ChatCloud2DEffectPlayer> playerList = ChatCloud2DEffectPlayer.playerList;
			ChatCloud2DEffectPlayer player = null;
			if (playerList == null)
			{
				return;
			}
			while(playerList.Count > 0)
			{
				// Each entry is removed before free runs, and index 0 is reread on every pass, so
				// free's own Remove cannot disturb the loop.
				player = playerList[0];
				playerList.RemoveAt(0);
				if (player != null)
				{
					player.free();
				}
			}
		}
		
		public static bool isHaveTalkMessage(Transform transform)
		{
			List<ChatCloud2DEffectPlayer> playerList = ChatCloud2DEffectPlayer.playerList;
			ChatCloud2DEffectPlayer player = null;
			int i = 0;
			if (transform == null)
			{
				Debug.Log("transform is null");
				return false;
			}
			if (playerList == null || playerList.Count <= 0)
			{
				return false;
			}
			for (i = 0; i < playerList.Count; i++)
			{
				player = playerList[i];
				if (player == null)
				{
					continue;
				}
				// Compares references, so a bubble following a HeadPoint child does not match the
				// role transform itself.
				if (player.followTransfrom == transform)
				{
					Debug.Log("find role talk message:" + transform.name);
					return true;
				}
			}
			// Reached only when no bubble follows transform, so the answer is false.
			if (playerList.Count > 0)
			{
				return false;
			}
			Debug.Log("No find role talk message:" + transform.name + " list.Count:" + playerList.Count);
			return false;
		}
	}
}
