/*
 * Shows a short floating number above a point in the world, using a pooled UI_HPNumber panel whose
 * child sprites T0 to T5 each show one character. play lays the characters out centered, places
 * the panel and scales it up and back. It then lifts and fades the panel before free returns it to
 * the pool, and a 4 second task set in the constructor frees it regardless. Every live instance
 * sits in the static playerList, which getFrontPosition reads to place a new number in front of
 * the one nearest the camera. update turns the panel toward the camera each frame.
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
	 * UI 数字图片飘动特效
	 * */
	public class UINumberEffectPlayer:EventDispatcher
	{
		private bool _isFree = false;
		private GameObject _go = null;
		private UIPanel _panel;
		/// <summary>
		/// These are the characters that have a matching sprite; any other character is skipped
		/// without using a sprite.
		/// </summary>
		private string _canSetText = "-0123456789一二三EG";
		private Transform _followTransform = null;				//跟随的Transform
		private List<UISprite> _spriteList = null;
		/// <summary>
		/// Instances join this list in the constructor and leave it in free.
		/// </summary>
		public static List<UINumberEffectPlayer> playerList = new List<UINumberEffectPlayer>();
		/// <summary>
		/// The position property reports this. play sets it to the target point, the front-adjusted
		/// point or the follow transform's position.
		/// </summary>
		private Vector3 _targetPos = Vector3.zero;
		private float _height = 2.0f;
		private bool _mustFront = false;
		/// <summary>
		/// This is the upper bound on sprites looked up. Children missing from the prefab are
		/// skipped, so _spriteList can hold fewer.
		/// </summary>
		private int _maxCount = 6;

		public UINumberEffectPlayer()
		{
			_go = GamePool.instance.createGameObject("UI_HPNumber");
			if(_go == null)
			{
				Debug.Log("UI_HPNumber is null");
				return;
			}
			_panel = _go.GetComponent<UIPanel>();
			if(_panel == null)
			{
				Debug.Log("UIPanel is null");
				return;
			}
			GameObjectUtil.show(_go);
			_go.transform.parent = GameData.ui3DAnchorGO.transform;
			_panel.alpha = 1;

			GameObject tempGO = null;
			UISprite _temp = null;
			_spriteList = new List<UISprite>();
			for(int i = 0;i < _maxCount;++i)
			{
				tempGO = GameObjectUtil.findChild(_go, "T" + i);
				if(tempGO == null){continue;}
				_temp = tempGO.GetComponent<UISprite>();
				if(_temp == null){continue;}
				_spriteList.Add(_temp);
			}

			playerList.Add(this);
			BatchManager.instance.addTask(null, timerHandler, 4.0f);
		}

		//定时
		private void timerHandler(Events evt)
		{
			free();
		}

		//坐标转换成序列
		public void play(string str, Vector3 destPos, float height, Transform followTransform, bool mustFront = true)
		{
			str = StringUtil.chgSpace(str);
			if(str == string.Empty)
			{
				free();
				return;
			}
			// With mustFront, _targetPos takes the front-adjusted position, which other instances
			// measure against.
			_targetPos.x = destPos.x;
			_targetPos.y = destPos.y;
			_targetPos.z = destPos.z;
			_mustFront = mustFront;
			if(_mustFront)
			{
				destPos = getFrontPosition(destPos);
				_targetPos = destPos;
			}
			// Longer text is cut to the sprite count, and characters that will be skipped count
			// toward that cut.
			if(str.Length > _spriteList.Count)
			{
				str = str.Substring(0, _spriteList.Count);
			}
			_followTransform = followTransform;
			_height = height;

			//悬藏显示
			UISprite temp;
			string strItem;
			float Element = 0;						//元素总大小
			Vector3 tempPos, tempScale;
			int m = 0;
			for(int i = 0;i < _spriteList.Count;++i)
			{
				temp = _spriteList[i];
				if(temp == null){continue;}
				// All sprites are hidden first so that sprites this string does not use stay
				// hidden.
				temp.transform.gameObject.SetActive(false);
			}
			//显示并设置坐标
			tempPos = Vector3.zero;
			m = 0;
			Element = 0;
			for(int i = 0;i < str.Length; ++i)
			{
				strItem = str.Substring(i, 1);
				// m counts the sprites used. For "-12", sprites T0, T1 and T2 show "-", "1" and
				// "2", and Element is the sum of their widths after MakePixelPerfect.
				if(_canSetText.IndexOf(strItem) < 0){continue;}					//不显示的元素
				if(m >= _spriteList.Count)
				{
					Debug.Log("index > _spriteList.Count, count:" + _spriteList.Count + " index:" + m);
					continue;
				}
				temp = _spriteList[m];
				if(temp == null){continue;}
				temp.transform.gameObject.SetActive(true);
				temp.spriteName = strItem;
				temp.MakePixelPerfect();
				Element += temp.transform.localScale.x;
				m++;
			}

			tempPos = _spriteList[0].transform.localPosition;
			tempScale = _spriteList[0].transform.localScale;
			// Centers the row on x = 0. With three sprites 20 wide, Element is 60 and the first
			// center is -60/2 + 20/2 = -20, then 0 and 20. Hidden sprites are placed too,
			// continuing to the right.
			tempPos.x =  -Element/2.0f + tempScale.x/2.0f;
			for(int i = 0;i < _spriteList.Count;++i)
			{
				_spriteList[i].transform.localPosition = tempPos;
				tempPos.x += _spriteList[i].transform.localScale.x;
			}

			//设置坐标跟随
			if(_followTransform != null)
			{
				// The panel's world height is sprite T0's local y plus height; the target's own y
				// is not used. A follow transform overrides the front adjustment and is read only
				// once here, because update does not move the panel.
				_targetPos = _followTransform.position;
				tempPos.x = _followTransform.position.x;
				tempPos.z = _followTransform.position.z;
				tempPos.y += _height;
				_go.transform.position = tempPos;
			}
			else			//保持固定坐标
			{
				tempPos.x = _targetPos.x;
				tempPos.z = _targetPos.z;
				tempPos.y += _height;
				_go.transform.position = tempPos;
			}

			// scaleTween starts a timed chain: a pop, then a rise and fade, then free.
			scaleTween();
			addEventListener(Events.ENTER_FRAME, update);
		}

		private Vector3 getFrontPosition(Vector3 destPos)
		{
			Vector3 frontPos = Vector3.zero;
			Vector3 bestPos;						//最好的坐标
			//1步骤：判断最近的位置
			Vector3 cameraPos = GameData.camera.transform.position;
			bestPos = destPos;
			// The candidates are the target point and every listed player's position, including
			// this instance's, which play set just before.
			float bestDistance = getDistance(destPos, cameraPos);
			frontPos = bestPos;
			float tempDistance;
			List<UINumberEffectPlayer> list = playerList;
			if(list == null || list.Count == 0)
			{
				return frontPos;
			}
			UINumberEffectPlayer temp;
			for(int i = 0;i < list.Count;++i)
			{
				temp = list[i];
				if(temp == null){continue;}
				tempDistance = getDistance(temp.position, cameraPos);
				// Only a strictly closer point wins, so on a tie the target point is kept.
				if(tempDistance < bestDistance)
				{
					bestPos = temp.position;
					bestDistance = tempDistance;
				}
			}
			//2步骤：处理步骤
			Vector3 dirPos = cameraPos - bestPos;
			// Moves from the nearest point toward the camera by the offset getDirDistancePos
			// returns for that direction and 0.5.
			Vector3 signPos = GameUtil.getDirDistancePos(dirPos, (float)0.5);
			frontPos = bestPos + signPos;
			return frontPos;
		}

		private float getDistance(Vector3 src, Vector3 dest)
		{
			float x = src.x - dest.x;
			float z = src.z - dest.z;
			// This is the squared distance on the ground plane, ignoring y: points (3,_,4) apart
			// give 25. Comparing squares keeps the same order without a square root.
			return x*x + z*z;
		}

		//渐变特效
		private void scaleTween()
		{
			float duration = 0.15f;
			Vector3 scale = _go.transform.localScale;
			// The panel grows to 1.3 times over 0.15 s, then shrinks back over the next 0.15 s.
			// The next step is scheduled at 0.33 s, just after both end.
			iTween.ScaleTo(_go, iTween.Hash("scale", scale * 1.3f, "easetype", iTween.EaseType.easeInQuad, "time", duration, "delay", 0f));
			iTween.ScaleTo(_go, iTween.Hash("scale", scale, "easetype", iTween.EaseType.easeInQuad, "time", duration, "delay", duration));
			BatchManager.instance.addTask(null, scaleTweenComplete, duration * 2.0f + 0.03f);
		}

		private void scaleTweenComplete(Events evt)
		{
			float duration = 0.5f;
			float height = 2.0f;
			Vector3 pos = _go.transform.position;
			pos.y += height;
			// The panel fades to 0.4 and rises 2 units over 0.5 s, then is freed, about 0.83 s
			// after play.
			TweenAlpha.Begin(_go, duration, 0.4f);
			TweenPosition.Begin(_go, duration, pos);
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
			// Leaving playerList first stops this popup from steering later front placement.
			playerList.Remove(this);
			_followTransform = null;
			if(_spriteList != null)
			{
				_spriteList.Clear();
			}
			GamePool.instance.gcGameObject(_go);
			// The frame listener and the 4 second timer are cancelled; an update already queued
			// still sees _isFree and returns.
			removeEventListener(Events.ENTER_FRAME, update);
			BatchManager.instance.removeTask(timerHandler);
		}

		public Vector3 position
		{
			get {return _targetPos;}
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
			// This only rotates the panel toward the camera; its position stays as play set it.
			Billboard.updateXYZ(_go.transform, GameData.camera.transform);
		}
	}
}
