/*
 * Wraps a Unity GameObject, either passed in or taken from GamePool by library name, and gives the
 * rest of the game one handle for its transform, collider-based rectangle, animation clips, touch
 * events, child wrappers and release. Animation names resolve through GameData.aniClipMap to lists
 * of clip names, and a per-name index in _clipIndexMap picks the current clip: play advances it
 * cyclically, while isPlaying, getAniLength and getPlayAniLinkName only read it. Touch listeners
 * are registered on TouchControl through this object's own handler, which forwards only touches on
 * _go or its descendants. When GameData.is25D is set, several position accessors zero or preserve
 * z. After free, the methods that check _free do nothing, and _go and _transform are null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
namespace VelteLix
{
	/// <summary>
	/// Overrides the dispatcher's listener methods so that only the three touch types are accepted,
	/// and keeps a single callback for all of them.
	/// </summary>
	public class IGameObject : EventDispatcher
	{
		private GameObject _go;
		private Transform _transform;
		private Animation _animation;
		/// <summary>
		/// Holds the world x,y of the object's origin and the collider's bounds width and height,
		/// filled by refreshBoxCollider; keeps its last value while there is no collider.
		/// </summary>
		private Rect _rect = new Rect();
		/// <summary>
		/// Keyed by the Unity child object, so repeated getChild calls for one child return the
		/// same wrapper; free releases every wrapper in it.
		/// </summary>
		private HashMap _childMap;
		/// <summary>
		/// Only one callback is stored; a later addEventListener replaces the earlier one whatever
		/// its type.
		/// </summary>
		private Dispatcher.Method _touchDownMethod;
		/// <summary>
		/// One event instance is reused for every forwarded touch, so listeners get the same object
		/// each time, with its data overwritten.
		/// </summary>
		private Events _event;
		private bool _isChangeColor;
		private bool _free;
		/// <summary>
		/// Maps an animation name to an index into its clip list; a name with no entry counts as
		/// index 0.
		/// </summary>
		private HashMap _clipIndexMap;
		private float _oldZ;
		private Vector3 _lookAtPosition=new Vector3();
		/// <summary>
		/// Name of the clip last started by play, or of the lower-body clip from playMixing;
		/// emptied when a clip lookup fails.
		/// </summary>
		private string _playingAniName = string.Empty;
		/// <summary>
		/// When false, play still advances the index and plays the sound but skips the crossfade,
		/// and lookAt records its target without rotating.
		/// </summary>
		private bool _animationEnabled = true;
		public IGameObject(string libraryName,GameObject igo = null)
		{
            init(libraryName, igo);
		}
		
		/// <summary>
		/// Swaps the wrapped object for go (or a pooled one), then, if both the old and new objects
		/// exist, copies the old parent and local transform and moves SaveData fields and any
		/// BuildingDepth2D onto the new object. Because init runs first, cached child wrappers and
		/// clip indices are reset. The old object is left in place, not pooled or destroyed.
		/// </summary>
		public void changeUnityGo(string libraryName, GameObject go) {
			GameObject oldGo = _go;
			_go = null;
			init(libraryName,go);
			if(_go==null || oldGo==null) {
				return;
			}
			GameObjectUtil.show(_go);
			_go.transform.parent = oldGo.transform.parent;
			_go.transform.localPosition = oldGo.transform.localPosition;
			_go.transform.localRotation = oldGo.transform.localRotation;
			_go.transform.localScale = oldGo.transform.localScale;
            SaveData oldSave = oldGo.GetComponent<SaveData>();
            BuildingDepth2D oldBuildDepth2D = oldGo.GetComponent<BuildingDepth2D>();
			SaveData newSave = _go.GetComponent<SaveData>();
			// Data is copied to the new SaveData before the old one is cleared; range2D is copied
			// but not cleared on the old object.
			oldSave.data.copyTo(newSave.data);
			newSave.depthList = oldSave.depthList;
            newSave.xffectPlayer = oldSave.xffectPlayer;
            newSave.range2D = oldSave.range2D;
            newSave.roleGo = oldSave.roleGo;
            oldSave.data.clear();
            oldSave.depthList = null;
            oldSave.xffectPlayer = null;
            oldSave.roleGo = null;

            // A BuildingDepth2D is added to the new object only when the old one had it; its
            // references are then cleared on the old component, while libName stays.
            if (oldBuildDepth2D != null)
            {
                BuildingDepth2D newBuildDepth2D = _go.AddComponent<BuildingDepth2D>();
                newBuildDepth2D.libBean = oldBuildDepth2D.libBean;
                newBuildDepth2D.libName = oldBuildDepth2D.libName;
                newBuildDepth2D.parentGo = oldBuildDepth2D.parentGo;
                newBuildDepth2D.oldPosition = oldBuildDepth2D.oldPosition;
                newBuildDepth2D.data = oldBuildDepth2D.data;
                oldBuildDepth2D.libBean = null;
                oldBuildDepth2D.parentGo = null;
                oldBuildDepth2D.data = null;
            }

		}
		/// <summary>
		/// Resets the rectangle, child cache, clip indices and event, then uses igo or asks
		/// GamePool for an object by libraryName; if neither yields one, it logs and returns before
		/// _transform and _animation are assigned.
		/// </summary>
		private void init(string libraryName,GameObject igo) {
            _rect = new Rect();
			_childMap = new HashMap();
			_clipIndexMap = new HashMap();
			_event = new Events();
			_go = igo;
			if(_go==null) {
				_go = GamePool.instance.createGameObject(libraryName);
			}
			if(_go==null) {
				Debug.Log("go is null, libraryName:"+libraryName);
				return;
			}

			_transform = _go.transform;
			_animation = _go.animation;
			refreshBoxCollider();
		}
		/// <summary>
		/// The stored value is not checked here against the length of the clip list.
		/// </summary>
		public int getPlayClipIndex(string aniName) {
			if(!_clipIndexMap.contains(aniName)) {
				return 0;
			}
			int val = (int) _clipIndexMap.get(aniName);
			return val;
		}
		public void setPlayClipIndex(string aniName,int index) {
			_clipIndexMap.put(aniName,index);
		}
		public Rect getRect() {
			refreshBoxCollider();
			return _rect;
		}
		/// <summary>
		/// Top of the collider's world bounds; 0 without a transform or a collider.
		/// </summary>
		public float getMaxY() {
			if(this._transform==null || _go.collider==null) {
				return 0f;
			}
			return _go.collider.bounds.max.y;
		}
		/// <summary>
		/// Returns the y of the transform origin, not the collider's bottom.
		/// </summary>
		public float getMinY() {
			if(this._transform==null) {
				return 0f;
			}
			return _transform.position.y;
		}
		/// <summary>
		/// Uses the cached rectangle without refreshing it: y=2, height=3 gives 2+(5-2)/2=3.5.
		/// </summary>
		public float getCenterY() {
			if(this._transform==null) {
				return 0f;
			}
			float maxY = _rect.y + _rect.height;
			float minY = _rect.y;
			float centerY = minY + (maxY - minY) / 2;
			return centerY;
		}

		/// <summary>
		/// Other types are logged and ignored; for a touch type the callback is stored and
		/// touchDown is registered on TouchControl for that type.
		/// </summary>
		public override void addEventListener(string type, Dispatcher.Method method)
		{
			if(type!=Events.TOUCH_DOWN && type!=Events.TOUCH_CLICK && type!=Events.TOUCH_UP) {
				Debug.Log("not touch down method");
				return;
			}
			_touchDownMethod = method;
			TouchControl.instance.addEventListener(type,new Dispatcher.Method(this.touchDown));
		}
		/// <summary>
		/// Clears the stored callback for any of the three types, whichever method is passed.
		/// </summary>
		public override void removeEventListener(string type, Dispatcher.Method method)
		{
			if(type!=Events.TOUCH_DOWN && type!=Events.TOUCH_CLICK && type!=Events.TOUCH_UP) {
				Debug.Log("not touch down method");
				return;
			}
			_touchDownMethod = null;
			TouchControl.instance.removeEventListener(type,new Dispatcher.Method(this.touchDown));
		}
		/// <summary>
		/// Answers only for TOUCH_DOWN and ignores method: true whenever any callback is stored.
		/// </summary>
		public override bool contains(string type, Dispatcher.Method method)
		{
			if(type!=Events.TOUCH_DOWN) {
				return false;
			}
			if(_touchDownMethod!=null) {
				return true;
			}
			return false;
		}
		/// <summary>
		/// Receives every touch of a registered type and forwards it only when the touched object
		/// from evt.data "go" is _go or one of its descendants, copying the type, screenPos and
		/// worldPos into _event first. Exceptions, including those thrown by the callback, are
		/// caught and logged here.
		/// </summary>
		private void touchDown(Events evt)
		{
			try {
				GameObject gameobject = evt.data.get("go") as GameObject;
				if(gameobject==null) {
					return;
				}
				bool find = false;
				if(gameobject==this._go) {
					find = true;
				}else{
					// Walks up the hierarchy one parent at a time; touching a child mesh of this
					// object matches after one step, and reaching the root without a match leaves
					// find false.
					while(gameobject.transform.parent!=null) {
						gameobject = gameobject.transform.parent.gameObject;
						if(gameobject==this._go) {
							find = true;
							break;
						}
					}
				}
				if(_touchDownMethod!=null && find==true) {
					_event.type = evt.type;
					_event.data.put("screenPos",evt.data.get("screenPos"));
					_event.data.put("worldPos",evt.data.get("worldPos"));
					_touchDownMethod(_event);
				}
			}catch(Exception exc) {
				Debug.Log(exc.Message+"\n"+exc.StackTrace);
			}
		}
		public Transform getTransform() {
			return _transform;
		}
		/// <summary>
		/// Each call adds another XffectPlayer component; null when there is no object.
		/// </summary>
		public XffectPlayer addXffectComponent() {
			if(this._go==null) {
				return null;
			}
			return this._go.AddComponent<XffectPlayer>();
		}
		public AudioPlayer[] getAudioPlayer() {
			if(this._go ==null) {
				return null;
			}
			return this._go.GetComponents<AudioPlayer>();
		}
		public XffectPlayer[] getXffectPlayers() {
			if(this._go==null) {
				return null;
			}
			return this._go.GetComponents<XffectPlayer>();
		}
		/// <summary>
		/// In 2.5D the getter reports z as 0 and the setter keeps the current local z, ignoring
		/// value.z.
		/// </summary>
		public Vector3 localPosition {
			get {
				if(_transform!=null) {
					Vector3 vec = _transform.localPosition;
					if(GameData.is25D) {
						vec.z = 0f;
					}
					return vec;
				}
				return Vector3.zero;
			}set {
				if(_transform!=null) {
					if(GameData.is25D) {
						_oldZ = _transform.localPosition.z;
						value.z = _oldZ;
					}
					_transform.localPosition = value;
				}
			}
		}
		/// <summary>
		/// Tweens to destPos linearly over time seconds through iTween, with moveComplete attached
		/// as the oncomplete callback; in 2.5D the destination z is forced to 0.
		/// </summary>
		public void move(Vector3 destPos, float time,Dispatcher.Method moveComplete) {
			if(_go==null) {
				return;
			}
			if(GameData.is25D) {
                destPos.z = 0f;
			}
			Hashtable args=new Hashtable();
			args.Add("position",destPos);
			args.Add("easetype",iTween.EaseType.linear);
			args.Add("time",time);
			GameObjectUtil.addITweenCallBack(args,"oncomplete",moveComplete,null);
			iTween.MoveTo(_go,args);
		}
		public void stopAnimation() {
			if(_animation==null) {
				return;
			}
			_animation.Stop();
		}
		/// <summary>
		/// True only when the current clip for aniName, after StringUtil.chgSpace, equals
		/// _playingAniName and Unity reports _playingAniName as playing.
		/// </summary>
		public bool isPlaying(string aniName) {
			if(_animation==null) {
				Debug.Log("_animation == null :"+aniName);
				return false;
			}
			List<string> array = null;
			bool playing = false;
			array = (List<string>) (GameData.aniClipMap.get (aniName));
			if (array == null || array.Count == 0) {
				Debug.Log ("没有对应的动作剪辑:" + aniName);
				return false;
			}
			string clipName;
			int index = getPlayClipIndex(aniName);
			clipName = array[index];
            clipName = StringUtil.chgSpace(clipName);
            playing = _animation.IsPlaying(_playingAniName);
            if (clipName != _playingAniName || playing==false)
            {
				return false;
			}
			return playing;
		}
		/// <summary>
		/// Advances the index for aniName before playing, cyclically: with three clips and no
		/// stored index the calls play 1, 2, 0, 1…; with one clip, 0 each time. Returns the clip
		/// length in seconds, or 0 on failure.
		/// </summary>
		public float play(string aniName) {
			if(_animation==null) {
				return 0f;
			}
			AnimationClip aniClip=null;
			List<string> array = null;
			array = (List<string>) (GameData.aniClipMap.get (aniName));
			if (array == null || array.Count == 0) {
				Debug.Log ("没有对应的动作剪辑:" + aniName +" (Tools->场景导出->导出动作配置文件)");
				return 0f;
			}
            // 取得索引
			int index = getPlayClipIndex(aniName);
			// 转到下一个
			index++;
			// A negative stored index, such as -5 set through setPlayClipIndex, becomes -4 here
			// and is reset to 0.
			if(index<0) {
				index = 0;
			}else if(index>=array.Count) {
				index = 0;
			}
			// The new index is stored even if the clip below turns out to be missing.
			setPlayClipIndex(aniName,index);
			// 取得索引后的剪辑名字
            _playingAniName = array[index];
			// 找到出剪辑的长度
            aniClip = _animation.GetClip(_playingAniName);
			// Clearing the name makes playPercent report 0 for this animation.
			if(aniClip==null) {
				_playingAniName = string.Empty;

				Debug.Log("no find animation : "+aniName);
				return 0f;
			}
			// 有声音，就播放
            AniSoundXMLBean aniSoundXMLBean = (AniSoundXMLBean)GameData.aniSoundXMLMap.get(_playingAniName);
			if(aniSoundXMLBean!=null) {
				SoundManager.instance.play(aniSoundXMLBean.sound,aniSoundXMLBean.volume);
			}
			// The clip length is returned even when the crossfade is skipped.
			if(_animationEnabled==true) {
                _animation.CrossFade(_playingAniName);
            }
			return aniClip.length;
		}
		/// <summary>
		/// Only checks the configuration map, not whether this object's Animation holds the clips.
		/// </summary>
		public bool containsAnimation(string aniName) {
            return GameData.aniClipMap.contains(aniName);
		}
 		/// <summary>
 		/// Returns the current clip name without advancing, so after play it names the clip that
 		/// play started.
 		/// </summary>
 		public string getPlayAniLinkName(string aniName) {
			if(_animation==null) {
				return string.Empty;
			}
			List<string> array = null;
			array = (List<string>) (GameData.aniClipMap.get (aniName));
			if (array == null || array.Count == 0) {
				Debug.Log ("没有对应的动作剪辑:" + aniName);
				return string.Empty;
			}
			int index = getPlayClipIndex(aniName);
			return array[index];
		}
		public float getAniLength(string aniName) {
			if(_animation==null) {
				return 0f;
			}
			AnimationClip aniClip=null;
			List<string> array = null;
			array = (List<string>) (GameData.aniClipMap.get (aniName));
			if (array == null || array.Count == 0) {
				Debug.Log ("没有对应的动作剪辑:" + aniName);
				return 0f;
			}
			int index = getPlayClipIndex(aniName);
            aniClip = _animation.GetClip(array[index]);
			if(aniClip==null) {
				Debug.Log("no find animation : "+aniName);
				return 0f;
			}
			return aniClip.length;
		}
		/// <summary>
		/// aniName only needs to occur inside _playingAniName as a substring; the result is Unity's
		/// normalizedTime for that clip's state.
		/// </summary>
		public float playPercent(string aniName) {
			if(_animation==null) {
				return 0f;
			}
			if(_playingAniName.IndexOf(aniName)<0) {
				return 0f;
			}
			if(_animation.GetClip(_playingAniName)==null) {
				return 0f;
			}
			return _animation[_playingAniName].normalizedTime;
		}
		public int getAnimationClipCount() {
			if(_animation==null) {
				return 0;
			}
			return _animation.GetClipCount();
		}
		/// <summary>
		/// Picks a random clip from each list: the lower-body clip runs on layer 1 at weight 0.5,
		/// crossfaded over 30% of its length; the upper-body clip is played through a copy
		/// restricted by a mixing transform. Returns the upper clip's length (a 2 s clip fades over
		/// 0.6 s), or 0 if the upper clip is missing after the lower one has already started.
		/// </summary>
		public float playMixing(string downBodyAni, string upBodyAni)
		{
			if (_animation == null) {
				return 0f;
			}
			AnimationClip aniClip = null;
			List<string> array = null;
			string downLinkName;
			string upLinkName;
			string upMixingName;
			AnimationState downAniState;
			AnimationState upAniState;
			float time;
			int index;
			// In Unity, the higher layer receives blend weight before lower layers.
			int upLayer = 2;
			int downLayer = 1;
			// 1.下半身
			array = (List<string>) (GameData.aniClipMap.get (downBodyAni));
			if (array == null || array.Count == 0) {
				Debug.Log ("没有对应的动作剪辑:"+downBodyAni);
				return 0;
			}
			// 下半身动作，随机选一个
			index = (int) MathUtil.random(0,array.Count - 1);
			downLinkName = array[index];
			aniClip = _animation.GetClip(downLinkName);
			if (aniClip == null) {
				_playingAniName = string.Empty;
				return 0;
			}
			downAniState = _animation[downLinkName];
			downAniState.layer = downLayer;
			downAniState.weight = 0.5f;
			time = aniClip.length * 0.3f;
			_animation.CrossFade(downLinkName, time);
			_playingAniName = downLinkName;
			
			// 2.上半身
			array = (List<string>) (GameData.aniClipMap.get (upBodyAni));
			if (array == null || array.Count == 0) {
				Debug.Log ("没有对应的动作剪辑:"+upBodyAni);
				return 0;
			}
			// 上半身动作，随机选一个
			index = (int) MathUtil.random(0,array.Count - 1);
			upLinkName = array[index];
			aniClip = _animation.GetClip(upLinkName);
			if (aniClip == null) {
				return 0;
			}
			upAniState = _animation[upLinkName];
			upAniState.layer = upLayer;
			upAniState.weight = 1.0f;
			upAniState.blendMode = AnimationBlendMode.Additive;
			upAniState.enabled = true;
			
			// The copy is added once per clip name and reused; its mixing transform limits it to
			// the bone found under GameConstants.upBodyRootBipName and that bone's children.
			upMixingName = upLinkName + "_UpperBody";
			
			if (_animation.GetClip(upMixingName) == null) {
				_animation.AddClip(_animation[upLinkName].clip, upMixingName);
				_animation[upMixingName].AddMixingTransform(_go.transform.Find(GameConstants.upBodyRootBipName));
			}
			
			time = aniClip.length * 0.3f;
			_animation.CrossFadeQueued(upMixingName, time, QueueMode.PlayNow);
			return aniClip.length;
		}
		public void setHPVisible(bool value) {
		}
		public void setCamera(Camera camera) {
		}
		/// <summary>
		/// Always stores the target when a transform exists, but rotates only while animation is
		/// enabled. In 2.5D, screen x,y map onto the x,z plane and the object turns around Y by
		/// MathUtil.getLookAtAngle; a target under 1 unit away on both axes, e.g. (0.5, 0.8),
		/// leaves the rotation unchanged.
		/// </summary>
		public void lookAt(Vector3 pos) {
			if(_transform==null) {
				return;
			}
			_lookAtPosition = pos;
			if(_animationEnabled==false) {
				return;
			}
			if(GameData.is25D) {
				Vector3 p = Vector3.zero;
				Vector3 q = Vector3.zero;
				p.x = _transform.position.x;
				p.z = _transform.position.y;
				q.x = pos.x;
				q.z = pos.y;
				Vector3 tv = q - p;
				if(Mathf.Abs(tv.x)<1 && Mathf.Abs(tv.z)<1) {
					return;
				}
				float angle = MathUtil.getLookAtAngle(p,q);
				_transform.localRotation = Quaternion.Euler(new Vector3(0,angle,0));
			}else{
				_transform.LookAt(pos);
			}
		}
		public Vector3 getLookAtPosition() {
			return _lookAtPosition;
		}
        /// <summary>
        /// In 2.5D the getter gives the world position with z=0; otherwise it gives world x,z, with
        /// y set to half the collider height, so a height of 2 gives y=1. The setter keeps the
        /// current z in 2.5D.
        /// </summary>
        public Vector3 rolePosition
        {
			get{
				refreshBoxCollider();
				if(_transform!=null) {
					if(GameData.is25D) {
						Vector3 pos=_transform.position;
                        pos.z = 0f;
						return pos;
					}
                    Vector3 tmpPos;
                    tmpPos = new Vector3();
                    tmpPos.x = _transform.position.x;
                    tmpPos.z = _transform.position.z;
                    // 怪物的y值比较特殊，不能取原点Y，而是中心点Y
                    tmpPos.y = _rect.height / 2.0f;
                    return tmpPos;
				}
				return Vector3.zero;
			}set {
				if(_transform!=null) {
					if(GameData.is25D) {
						_oldZ = _transform.position.z;
						value.z = _oldZ;
					}
					_transform.position = value;
				}
			}
		}
		/// <summary>
		/// Plain world position, with no 2.5D adjustment.
		/// </summary>
		public Vector3 position {
			get{
				if(_transform==null) {
					return Vector3.zero;
				}
				return _transform.position;
			}set {
				if(_transform!=null) {
					_transform.position = value;
				}
			}
		}
		public Quaternion rotation {
			get{
				if(_transform==null) {
					return Quaternion.Euler(Vector3.zero);
				}
				return _transform.rotation;
			}set {
				if(_transform!=null) {
					_transform.rotation = value;
				}
			}
		}
		public Vector3 scale {
			get {
				if(_transform==null) {
					return Vector3.zero;
				}
				return _transform.localScale;
			}set {
				if(_transform!=null) {
					_transform.localScale = value;
				}
			}
		}
		/// <summary>
		/// The getter always returns Color.clear, not the applied color; the setter marks the
		/// object as recolored.
		/// </summary>
		public Color color {
			get{
				return Color.clear;
			}set{
				_isChangeColor = true;
				GameUtil.changeColor(_go,value);
			}
		}
		/// <summary>
		/// Write-only; passes 1.0f as the third argument of GameUtil.changeAlpha.
		/// </summary>
		public float alpha {
			set{
				_isChangeColor = true;
				GameUtil.changeAlpha(_go,value,1.0f);
			}
		}
		public bool isChangeColor {
			get {return _isChangeColor;}
		}
		/// <summary>
		/// Finds the child by name through GameObjectUtil.findChild and wraps it once. The child's
		/// name is passed as libraryName, but since the object is supplied, the pool is not
		/// consulted.
		/// </summary>
		public IGameObject getChild(string name) {
			if(_free==true) {
				return null;
			}
			if(_go==null) {
				return null;
			}
			GameObject childGo = GameObjectUtil.findChild(_go,name);
			if(childGo==null) {
				return null;
			}
			IGameObject igo = (IGameObject) _childMap.get(childGo);
			if(igo==null) {
				igo = new IGameObject(childGo.name,childGo);
				_childMap.put(childGo,igo);
			}
			return igo;
		}
		/// <summary>
		/// Only sets the transform parent; the wrapper is not added to _childMap, so free does not
		/// release it.
		/// </summary>
		public void addChild(IGameObject igo) {
			if(_free==true) {
				return;
			}
			if(_go==null || igo==null) {
				return;
			}
			if(igo.unityGO!=null && _go.transform!=null && igo.unityGO.transform!=null) {
				igo.unityGO.transform.parent = _go.transform;
			}
		}
		/// <summary>
		/// Moves igo under GamePool's root object instead of unparenting it, without checking that
		/// it was a child of this object.
		/// </summary>
		public void removeChild(IGameObject igo) {
			if(_free==true) {
				return;
			}
			if(igo==null || igo.unityGO==null || igo.unityGO.transform==null) {
				return;
			}
			igo.unityGO.transform.parent = GamePool.instance.getGamePool().transform;
		}
		public GameObject unityGO {
			get{return _go;}
		}
		/// <summary>
		/// Refreshes the rectangle after showing; does nothing after free.
		/// </summary>
		public void show() {
			if(_free==true) {
				return;
			}
			GameObjectUtil.show(_go);
			refreshBoxCollider();
		}
		public void hide() {
			GameObjectUtil.hide(_go);
		}
		public void layerShow(int layer) {
			if(_free==true) {
				return;
			}
			GameObjectUtil.layerShow(_go,layer);
		}
		public void layerHide() {
			GameObjectUtil.layerHide(_go);
		}
		public bool isFree() {
			return _free;
		}
		/// <summary>
		/// Sets _free first, so repeated and recursive calls return at once. It optionally hands
		/// _go to GamePool.gcGameObject, frees the cached child wrappers with false so they are not
		/// pooled separately, then drops the references. _animation and _event are not cleared.
		/// </summary>
		public void free(bool needGC) {
			if(_free==true) {
				return;
			}
			_free = true;
			if(needGC) {
				GamePool.instance.gcGameObject(_go);
			}
			// 先释放子
			ArrayList keyList = _childMap.getKeyList();
			{
				GameObject childGo;
				IGameObject childIgo;
				int i;
				int n = keyList.Count;
				for(i=0;i<n;i++) {
					childGo = (GameObject) keyList[i];
					if(childGo==null) {
						continue;
					}
					childIgo = (IGameObject) _childMap.get(childGo);
					if(childIgo==null) {
						continue;
					}
					childIgo.free(false);
				}
			}
			// _childMap is null from here on; getChild, addChild and removeChild return early
			// through the _free check.
			_childMap.clear();
			_childMap = null;
			// 释放自己
			_go = null;
			_transform = null;
			_touchDownMethod = null;
		}
		/// <summary>
		/// Sets x,y to the world position of the origin and width,height to the collider's bounds
		/// size; leaves the rectangle unchanged when there is no object or collider.
		/// </summary>
		private void refreshBoxCollider() {
			if(_go==null || _go.collider==null) {
				return;
			}
			_rect.x = _go.transform.position.x;
			_rect.y = _go.transform.position.y;
			_rect.width = 1.0f;
			_rect.height = 1.0f;
			Bounds gob = _go.collider.bounds;
			_rect.x = _go.transform.position.x;
			_rect.y = _go.transform.position.y;
			_rect.width = gob.size.x;
			_rect.height = gob.size.y;
		}
		/// <summary>
		/// Read by play and lookAt to decide whether to crossfade or rotate.
		/// </summary>
		public bool isAnimationEnabled {
			set{_animationEnabled = value;}
			get{return _animationEnabled;}
		}
	}
}
