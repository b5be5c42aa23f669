/*
 * Shows floating text above a point with a pooled UI_TextEffect panel whose Message label holds
 * the string. play places the panel at the point, the front-adjusted point or a follow transform's
 * position. It then moves the panel up by the given height while fading it over 0.6 s, after which
 * free returns it to the pool; a 4 second task from the constructor also frees it. Live instances
 * are listed in playerList for front placement, and outside 2.5D mode update turns the panel to
 * face the camera each frame.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using Xft;
using JsonFx.Json;

namespace VelteLix
{
	/*
	 * UI 字符串图片飘动特效
	 * */
	public class UITextEffectPlayer:EventDispatcher
	{
		private bool _isFree = false;
		private GameObject _go = null;
		private UIPanel _panel;
		private Transform _followTransform = null;				//跟随的Transform
		public static List<UITextEffectPlayer> playerList = new List<UITextEffectPlayer>();
		private Vector3 _srcPos = Vector3.zero;
		private float _height = 2.0f;
		private bool _mustFront = false;
		private UILabel _textMesh = null;

		public UITextEffectPlayer()
		{
			_go = GamePool.instance.createGameObject("UI_TextEffect");
			if(_go == null)
			{
				Debug.Log("UI_TextEffect is null");
				return;
			}
			_go.isStatic = true;
			GameObject msgGo = GameObjectUtil.getChildByName(_go, "Message");
			// A missing Message child or label leaves _textMesh null, and play then logs and
			// returns.
			if(msgGo == null){Debug.Log("msgGo is null"); return;}
			_panel = _go.GetComponent<UIPanel>();
			_textMesh = msgGo.GetComponent<UILabel>();
			if(_textMesh == null){Debug.Log("_textMesh is null");return;}
			GameObjectUtil.show(_go);
			_go.transform.parent = GameData.ui3DAnchorGO.transform;
			_go.transform.localPosition = Vector3.zero;
			// A duration of 0 sets full opacity at once, since each run ends with the panel faded
			// to 0.2.
			TweenAlpha.Begin(_go, 0, 1);
			playerList.Add(this);
			BatchManager.instance.addTask(null, timerHandler, 4.0f);
		}

		//定时
		private void timerHandler(Events evt)
		{
			free();
		}

		//坐标转换成序列
		public void play(string str, Vector3 srcPos, float height, Transform followTransform, bool mustFront = true)
		{
			str = StringUtil.chgSpace(str);
			if(str == string.Empty)
			{
				free();
				return;
			}
			if(_go == null || _textMesh == null)
			{
				Debug.Log("_go or _textMesh is null, _go:" + _go + " _textMesh:" + _textMesh);
				return;
			}
			// position reports _srcPos to other instances when they compute front placement.
			_srcPos.x = srcPos.x;
			_srcPos.y = srcPos.y;
			_srcPos.z = srcPos.z;
			_mustFront = mustFront;
			if(_mustFront)
			{
				// The popup is placed at the front-adjusted point.
				srcPos = getFrontPosition(srcPos);
				_srcPos = srcPos;
			}
			_followTransform = followTransform;
			_height = height;
			if(_textMesh != null)
			{
				_textMesh.text = str;
			}
			//设置坐标跟随
			if(_followTransform != null)
			{
				// A follow transform replaces the point entirely, including the front adjustment,
				// and its position is read only once.
				_srcPos = _followTransform.position;
				_go.transform.position = _srcPos;
			}
			else			//保持固定坐标
			{
				_go.transform.position = _srcPos;
			}
			scaleTween();
			// In 2.5D mode no frame listener is added, so the panel keeps its orientation.
			if(!GameData.is25D)
			{
				addEventListener(Events.ENTER_FRAME, update);
			}
		}

		private Vector3 getFrontPosition(Vector3 destPos)
		{
			Vector3 frontPos = Vector3.zero;
			Vector3 bestPos;						//最好的坐标
			//1步骤：判断最近的位置
			Vector3 cameraPos = GameData.camera.transform.position;
			bestPos = destPos;
			float bestDistance = getDistance(destPos, cameraPos);
			frontPos = bestPos;
			float tempDistance;
			List<UITextEffectPlayer> list = playerList;
			if(list == null || list.Count == 0) 
			{
				return frontPos;
			}
			UITextEffectPlayer temp;
			for(int i = 0;i < list.Count;++i)
			{
				temp = list[i];
				if(temp == null){continue;}
				// The nearest point is chosen by squared ground distance, and ties keep the target
				// point.
				tempDistance = getDistance(temp.position, cameraPos);
				if(tempDistance < bestDistance)
				{
					bestPos = temp.position;
					bestDistance = tempDistance;
				}
			}
			//2步骤：处理步骤
			Vector3 dirPos = cameraPos - bestPos;
			Vector3 signPos = GameUtil.getDirDistancePos(dirPos, (float)0.5);
			frontPos = bestPos + signPos;
			return frontPos;
		}

		private float getDistance(Vector3 src, Vector3 dest)
		{
			float x = src.x - dest.x;
			float z = src.z - dest.z;
			return x*x + z*z;
		}

		//渐变特效
		private void scaleTween()
		{
			// There is no pop step here; it goes straight to the rise and fade.
			scaleTweenComplete(null);
		}

		private void scaleTweenComplete(Events evt)
		{
			float duration = 0.6f;
			float height = _height;
			Vector3 pos = _go.transform.position;
			// The panel rises by the height passed to play rather than a fixed amount: height 1.5
			// from y 3 ends at 4.5 after 0.6 s.
			pos.y += height;
			TweenAlpha.Begin(_go, duration, 0.2f);
			iTween.MoveTo(_go, pos, duration);
			BatchManager.instance.addTask(null, alphaComplete, duration);
		}
		private void alphaComplete(Events evt)
		{
			free();
		}

		//释放
		public void free()
		{
			_isFree = true;
			playerList.Remove(this);
			_followTransform = null;
			GamePool.instance.gcGameObject(_go);
			// Frame updates and the 4 second timer are cancelled; an update already queued still
			// sees _isFree and returns.
			removeEventListener(Events.ENTER_FRAME, update);
			BatchManager.instance.removeTask(timerHandler);
		}

		public Vector3 position
		{
			get {return _srcPos;}
		}

		//更新
		private void update(Events evt)
		{
			if(_isFree)
			{
				removeEventListener(Events.ENTER_FRAME, update);
				return;
			}
			if(_go == null || GameData.camera == null) {return;}
			if(_panel != null && _panel.enabled == false) {return;}
			// This only rotates the panel toward the camera; its position stays as play and the
			// move tween set it.
			Billboard.updateXYZ(_go.transform, GameData.camera.transform);
		}
	}
}
