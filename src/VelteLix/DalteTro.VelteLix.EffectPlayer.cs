/*
 * Drives one pooled particle effect. The constructor takes a GameObject from GamePool and switches
 * its XffectComponent off. play restarts the effect at the bound transform plus offset and aims
 * it, and free hands the object back to the pool. Moving effects subscribe update to ENTER_FRAME,
 * which EventDispatcher forwards to Tick, so each frame they follow the bound transform and re-aim
 * at the last lookAt point. If the pool object or its component is missing, the methods that need
 * them log or just return.
 */
using UnityEngine;
using System;
using Xft;
using JsonFx.Json;

namespace VelteLix
{
	public class EffectPlayer:EventDispatcher
	{
		private GameObject _go = null;
		private XffectComponent _xffect = null;
		private Transform _transform = null;
		private Transform _bondTransform = null;				//绑定的位置
		private Transform _targetTransform = null;
		private Vector3	_offset						= Vector3.zero;
		private bool 		_isMoveEffect			= false;			//是否移动特效
		/// <summary>
		/// This is the last point passed to lookAt, and _isHaveTargetPos tells update to keep
		/// re-aiming at it.
		/// </summary>
		private Vector3	_targetPos				= Vector3.zero;
		private bool		_isHaveTargetPos		= false;
		/// <summary>
		/// free sets this, and update checks it to drop its own ENTER_FRAME subscription.
		/// </summary>
		private bool 		_isFree;
		private string 	_prefabName 			= string.Empty;
		/// <summary>
		/// lifeTime and startTime are only stored and returned here; no code in this class reads
		/// them for timing.
		/// </summary>
		private float			_lifeTime				= 0;			//生命时间
		private float	_startTime				= 0;

		public EffectPlayer(string prefabName)
		{
			_prefabName = prefabName;
			_go = GamePool.instance.createGameObject(prefabName);
			if(_go == null)
			{
				Debug.Log(prefabName + " effect go is null");
				return;
			}

			_xffect = _go.GetComponent<XffectComponent>();
			if(_xffect == null)
			{
				Debug.Log("_xffect is null, prefabName:" + prefabName);
				return;
			}

			// The effect starts switched off so nothing shows until play. _transform is set only
			// after both checks pass, so a failed construction leaves it null.
			_xffect.DeActive();
			_offset = new Vector3(0, 0, 0);
			_transform = _go.transform;
		}

		public GameObject go
		{
			get {return _go;}
		}

		public void play()
		{
			if(_xffect == null){Debug.Log("_xffect  is null"); return;}

			if(_go.activeSelf == false)
			{
				GameObjectUtil.show(_go);
			}

			// Switching off first means play restarts the effect from its beginning even when it
			// is already running.
			_xffect.DeActive();
			if(_bondTransform != null)
			{
				// The offset is applied only when a bond transform is set; without one the effect
				// stays where it is.
				_transform.position = _bondTransform.position + _offset;
			}
			// Aim at the target from the bond position, before the restart below, so the new
			// burst already points the right way.
			if(_targetTransform != null)
			{
				lookAt(_targetTransform.position);
			}

			_xffect.Active();
			// addEventListener ignores a repeat registration because it checks contains first, so
			// calling play again does not stack update calls.
			if(_isMoveEffect)
			{
				addEventListener(Events.ENTER_FRAME, update);
			}
			else
			{
				removeEventListener(Events.ENTER_FRAME, update);
			}
		}

		public bool isPlay()
		{
			// Reports the active flag of the effect's GameObject, not the state of its particles.
			// It is false when construction left no component.
			if(_xffect == null || _xffect.gameObject == null) {return false;}
			return _xffect.gameObject.activeSelf;
		}

		//停止
		public void stop()
		{
			if(_xffect == null){Debug.Log("_xffect  is null"); return;}
			// stop keeps the object shown and keeps its bond and target, so play can start it
			// again. close also hides the object, and free gives it back to the pool.
			removeEventListener(Events.ENTER_FRAME, update);
			_xffect.DeActive();
		}

		public void close()
		{
			removeEventListener(Events.ENTER_FRAME, update);			//移除侦听
			
			if(_xffect != null)
			{
				_xffect.DeActive();
			}
			if(_go != null)
			{
				GameObjectUtil.hide(_go);
			}
		}

		//释放
		public void free()
		{
			// The flag is set first so that an update already queued for this frame returns early
			// and unsubscribes.
			_isFree = true;
			removeEventListener(Events.ENTER_FRAME, update);			//移除侦听
			if(_xffect != null)
			{
				_xffect.DeActive();
				// With _xffect null, later play, stop and lookAt calls log and return instead of
				// driving the pooled object.
				_xffect = null;
			}
			_bondTransform = null;
			GamePool.instance.gcGameObject(_go);
		}

		private void update(Events evt)
		{
			if(_isFree)
			{
				removeEventListener(Events.ENTER_FRAME, update);			//移除侦听
				return;
			}
			// An inactive object ends the per-frame subscription, but this frame's position and
			// aim are still applied.
			if(_go.activeSelf == false)
			{
				removeEventListener(Events.ENTER_FRAME, update);
			}

			if(_bondTransform != null)
			{
				_transform.position = _bondTransform.position + _offset;
			}
			// Re-aims at the point stored by the last lookAt, not at the target transform's
			// current position, so a moving target is followed only when lookAt is called again.
			if(_isHaveTargetPos)
			{
				lookAt(_targetPos);
			}
		}

		public void lookAt(Vector3 destPos)
		{
			if(_xffect == null || _transform == null){Debug.Log("_xffect or _transform is null.x:" + _xffect + " t:" + _transform);return;}
			_isHaveTargetPos = true;
			_targetPos = destPos;

			Vector3 temp;
			Vector3 srcPos = _transform.position;
			// The direction is destination minus current position, normalized: from (0,0,0) toward
			// (3,0,4) it is (0.6,0,0.8). If both points coincide, Unity's Normalize gives the zero
			// vector.
			temp.x = destPos.x - srcPos.x;
			temp.y = destPos.y - srcPos.y;
			temp.z = destPos.z - srcPos.z;
			temp.Normalize();
			_xffect.SetDirectionAxis(temp);
		}

		//设置位置
		public void setPosition(Vector3 pos)
		{
			if(_transform == null){return;}
			// This does not change the bond transform; with a bond set, the next play or update
			// overwrites this position.
			_transform.position = pos;
		}

		public Transform bondTransform
		{
			get {return _bondTransform;}
			set {_bondTransform = value;}
		}

		public Transform targetTransform
		{
			get {return _targetTransform;}
			// Aims immediately from the current position and stores that point for update. The
			// setter reads value.position, so it expects a non-null transform.
			set {_targetTransform = value;lookAt(_targetTransform.position);}
		}

		public Vector3 offset
		{
			get{return _offset;}
			set{_offset = value;}
		}

		public bool isMoveEffect
		{
			get {return _isMoveEffect;}
			set {_isMoveEffect = value;}
		}

		public string getPrefabName()
		{
			return _prefabName;
		}

		/*
		 * 配置的最长生命时间
		 * 
		 * */
		public float lifeTime
		{
			get {return _lifeTime;}
			set {_lifeTime = value;}
		}

		/*
		 * 开始播放时间
		 * 
		 * */

		public float startTime
		{
			get {return _startTime;}
			set {_startTime = value;}
		}
	}
}
