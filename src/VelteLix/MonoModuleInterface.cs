/*
 * Controls one UI window. It binds a view object looked up by window name, shows and hides it with
 * an optional slide animation, plays its audio, and calls back a method supplied by the caller
 * when the window hides. initWindow must run first, because show, hide and resize all use the view
 * it sets. Every initialised instance goes into a static map shared by all instances, and hideAll
 * walks that map. An animated hide reaches its final hidden state in a scheduled task, and a later
 * show cancels that task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	public class MonoModuleInterface: UnityDispatcher
	{
		/// <summary>
		/// Becomes true in show. It becomes false only once the window is actually hidden, which
		/// for an animated hide is when animationShowComplete runs.
		/// </summary>
		private bool _isShow = false;
		private AudioPlayer _audioPlayer = null;
		private MonoUIInterface _view;
		private bool _aniShow = false;
		private float _aniShowDelay = 0.26f;
		public bool animationShow
		{
			get{
				return _aniShow;
			}
			set{
				_aniShow = value;
			}
		}
		/// <summary>
		/// Shared by every instance. initWindow fills it and hideAll reads it.
		/// </summary>
		private static HashMap windowMap = new HashMap();
		
		public void initWindow(string windowName) 
		{
			// Registration happens before the view lookup, so the name is recorded even when no
			// view is found.
			windowMap.put(windowName, this);
			_view = (MonoUIInterface)ClassUtil.getClass(windowName);
			if(_view == null){
				return;
			}
			// With MiddleLayer 25 the layer setter puts the view at z = -375. show and hide keep z
			// and reset only x and y.
			_view.layer = MonoUIInterface.MiddleLayer;
			_audioPlayer = AudioPlayer.getAudioPlayer(_view.gameObject);
			_view.gameObject.transform.localScale = Vector3.one;
			resize();
		}
		
		private Dispatcher.Method _backMethod   = null;
		private object            _backData     = null;
		public Dispatcher.Method backMethod{
			get{
				return _backMethod;
			}
		}
		public object backData{
			get{
				return _backData;
			}
		}
		
		public MonoUIInterface view
		{
			get{
				return _view;
			}
		}
		
		public void resize()
		{
			resize(false);
		}
		
		public void resize(bool flush)
		{
			refreshGameUIAnchor(flush);
		}

		/// <summary>
		/// Needs _view to be set. Anchors without a camera get the shared NGUI 2D camera, and
		/// needUpdate is cleared on each anchor. With flush every anchor also refreshes, so
		/// resize() only fixes cameras while show forces a refresh.
		/// </summary>
		private void refreshGameUIAnchor(bool flush){
			GameObject mc = _view.gameObject;
			if(mc == null){
				return;
			}
			List<GameObject> result = new List<GameObject>();
            GameObjectUtil.getChilds(result, mc);
            int len = result.Count;
            GameUIAnchor uia = null;
            GameObject curGo = null;
            for(int i = 0; i<len; i++){
                curGo = result[i];
                if(curGo == null) continue;
                uia = curGo.GetComponent<GameUIAnchor>();
                if(uia == null) continue;
                if(uia.uiCamera == null)
                    uia.uiCamera = GameData.ngui2DCamera.camera;
                uia.needUpdate = false;
                if(flush)
                    uia.refresh(); 
            }
		}

		public new GameObject getGO(string strName)
		{
			return null;
		}
		
		public new object getUI(string strName, Type type)
		{
			return null;
		}
		
		public void hideAll()
		{
			ArrayList keys = windowMap.getKeyList();
			if(keys == null || keys.Count == 0) return;
			MonoModuleInterface mmi = null;
			for(int i = 0; i < keys.Count;i++){
				mmi = (MonoModuleInterface)windowMap.get((string)keys[i]);
				if(mmi == null) continue;
				// Only windows flagged as shown are hidden, so each of their back callbacks fires
				// once.
				if(mmi.isShow == true){
					mmi.hide();
				}
			}
		}
		
		/// <summary>
		/// Stores a callback that the next hide invokes, with data passed under the key "data".
		/// </summary>
		public virtual void show(Dispatcher.Method method, object data) {
			_backMethod = method;
			_backData = data;
			show();
		}
		
		public virtual void show() {
			_isShow = true;
			// Cancels an animated hide that is still pending, so its delayed task cannot hide the
			// window just shown.
			BatchManager.instance.removeTask(new Dispatcher.Method(animationShowComplete));
			GameObjectUtil.show(_view.gameObject);
			if(_audioPlayer != null){
				_audioPlayer.play();
			}
			// x and y are reset, but z, which carries the layer depth, is kept.
			Vector3 loc = _view.gameObject.transform.localPosition;
			loc.x = 0;
			loc.y = 0;
			_view.gameObject.transform.localPosition = loc;
			refreshGameUIAnchor(true);
			// Animated: the view jumps one screen height up (y = normalScreenH, same x and z) and
			// tweens back to its resting position over 0.26 s.
			if(_aniShow){
				Vector3 temp = _view.gameObject.transform.localPosition;
				loc.y = GameConstants.normalScreenH;
				loc.x = temp.x;
				loc.z = temp.z;
				_view.gameObject.transform.localPosition = loc;
				TweenPosition.Begin(_view.gameObject, _aniShowDelay, temp);
			}
		}
		
		/// <summary>
		/// With animation, the window stays visible and isShow stays true until
		/// animationShowComplete runs about 0.31 s later (0.26 + 0.05); a second show in that gap
		/// cancels the pending task.
		/// </summary>
		public virtual void hide() {
			if(_audioPlayer != null){
				_audioPlayer.stop();
			}
			// Without animation the window is hidden and repositioned at once.
			if(_aniShow == false){
				GameObjectUtil.hide(_view.gameObject);
				Vector3 loc = _view.gameObject.transform.localPosition;
				loc.x = 0;
				loc.y = 0;
				_view.gameObject.transform.localPosition = loc;
				_isShow = false;
			}else{
				// Animated: the view tweens upward off screen, and a task scheduled 0.05 s after
				// the tween ends finishes the hide.
				Vector3 loc = _view.gameObject.transform.localPosition;
				loc.y = GameConstants.normalScreenH;
				TweenPosition.Begin(_view.gameObject, _aniShowDelay, loc);
				BatchManager.instance.addTask(null, animationShowComplete, _aniShowDelay + 0.05f);
			}
			// The callback runs immediately, before any animated hide completes. It is then
			// cleared, so it fires once per show(method, data).
			if(_backMethod != null){
				Events evt = new Events();
				evt.data.put("data", _backData);
				_backMethod(evt);
				_backMethod = null;
			}
		}
		
		/// <summary>
		/// Runs as the delayed task that hide schedules, and does the same work as the non-animated
		/// branch.
		/// </summary>
		private void animationShowComplete(Events evt)
		{
			GameObjectUtil.hide(_view.gameObject);
			Vector3 loc = _view.gameObject.transform.localPosition;
			loc.x = 0;
			loc.y = 0;
			_view.gameObject.transform.localPosition = loc;
			_isShow = false;
		}
		
		public bool isShow{
			get{
				return _isShow;
			}
		}
		
		/// <summary>
		/// Null orders are dropped. Others go straight to the global socket.
		/// </summary>
		public void send(object orderBean) {
			if(orderBean != null){
                GameData.socket.send(orderBean);
            } 
		}
		
		public MonoModuleInterface getModule(string windowName, bool noExistCreate = false)
		{
			// Delegates to the singleton manager, so its lookup and creation rules apply.
			MonoModuleInterface mmi = MonoModuleManager.instance.getModule(windowName, noExistCreate);
			return mmi;
		}
	}
}
