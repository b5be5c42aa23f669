/*
 * Drives a role-information window whose lazily created single instance builds a RoleView, wires
 * its buttons and switches panels between role info, head-photo choice, a full-size photo viewer
 * and skill display. A user bean arrives either directly through open or setUserBean, or after a
 * role-info request is sent. setUserBean then loads up to four thumbnails, sets the head picture
 * and builds a dressed 3D role model. Photos load through WebLoader and appear when the loader's
 * complete event fires, while currentPhotoLocation pages through GameData.mainRole.photoList.
 * Saving a head depends on _headType and _headUrl, and skill buttons record skillType before
 * sending a query that skillQueryResult later reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix{
	public class RoleModule:ModuleInterfaceNGUI{
		/// <summary>
		/// The view is built once per instance, and the instance property creates at most one
		/// instance, on its first read.
		/// </summary>
		public RoleModule(){
			init();
		}
		
		/// <summary>
		/// Created on first access, so the RoleView window is built at that moment rather than when
		/// the type loads.
		/// </summary>
		public static RoleModule instance{
			get{
				if(_instance==null){
					_instance=new RoleModule();
				}
				return _instance;
			}
		}
		private static RoleModule _instance;
		
		private RoleView _root;
		private OtherUserBean _userBean;
		private Role _role;
		/// <summary>
		/// Starts as "system", so preserveClick treats the head as a preset until uploadHeadClick
		/// switches it to "upload".
		/// </summary>
		private String _headType="system";
		/// <summary>
		/// Holds either a preset path set by the five photo handlers or a URL set by headBackLoad;
		/// both save paths send it.
		/// </summary>
		private String _headUrl;
		private byte[] _data;
		/// <summary>
		/// Zero-based index into GameData.mainRole.photoList for the full-size viewer; the page
		/// label shows it plus one.
		/// </summary>
		private int currentPhotoLocation;
		private void init(){
			initWindow("RoleView");
			// The cast throws InvalidCastException if initWindow did not produce a RoleView; every
			// handler below relies on _root.
			_root=(RoleView)view;
			_root.layer=NUIInterface.MiddleLayer;
			_root.addEvent(_root.CloseButton,Events.MOUSE_DOWN,closeClick);
			_root.addEvent(_root.UpdateHeadPhoto,Events.MOUSE_DOWN,updateHeadPhotoClick);
			_root.addEvent(_root.PreserveButton,Events.MOUSE_DOWN,preserveClick);
			_root.addEvent(_root.SkillButton,Events.MOUSE_DOWN,skillClick);
			_root.addEvent(_root.BackButton,Events.MOUSE_DOWN,backButtonClick);
			_root.addEvent(_root.UploadHeadButton,Events.MOUSE_DOWN,uploadHeadClick);
			_root.addEvent(_root.SysPhotoButton,Events.MOUSE_DOWN,sysPhotoClick);
			_root.addEvent(_root.UploadPhotoButton,Events.MOUSE_DOWN,uploadPhotoClick);
			_root.addEvent(_root.BackRoleInfoButton,Events.MOUSE_DOWN,backRoleInfoButtonClick);
			_root.addEvent(_root.PhotoOne,Events.MOUSE_DOWN,photoOneClick);
			_root.addEvent(_root.PhotoTwo,Events.MOUSE_DOWN,photoTwoClick);
			_root.addEvent(_root.PhotoThree,Events.MOUSE_DOWN,photoThreeClick);
			_root.addEvent(_root.PhotoFour,Events.MOUSE_DOWN,photoFourClick);
			_root.addEvent(_root.PhotoFive,Events.MOUSE_DOWN,photoFiveClick);
			_root.addEvent(_root.GunButton,Events.MOUSE_DOWN,gunButtonClick);
			_root.addEvent(_root.ClothButton,Events.MOUSE_DOWN,clothButtonClick);
			_root.addEvent(_root.ThunderButton,Events.MOUSE_DOWN,thunderButtonClick);
			_root.addEvent(_root.FireButton,Events.MOUSE_DOWN,fireButtonClick);
			_root.addEvent(_root.IceButton,Events.MOUSE_DOWN,iceButtonClick);
			_root.addEvent(_root.BackButton,Events.MOUSE_DOWN,backButtonClick);
			_root.addEvent(_root.SmallOneBG,Events.MOUSE_DOWN,smallOneBGClick);
			_root.addEvent(_root.SmallTwoBG,Events.MOUSE_DOWN,smallTwoBGClick);
			_root.addEvent(_root.SmallThreeBG,Events.MOUSE_DOWN,smallThreeBGClick);
			_root.addEvent(_root.SmallThourBG,Events.MOUSE_DOWN,smallThourBGClick);
			_root.addEvent(_root.NextButton,Events.MOUSE_DOWN,nextButtonClick);
			_root.addEvent(_root.PrevButton,Events.MOUSE_DOWN,prevButtonClick);
			_root.addEvent(_root.ClosePhotoButton,Events.MOUSE_DOWN,closePhotoButtonClick);
			animationShow=true;
		}
		
		/// <summary>
		/// Passes the callback to the base, then runs the parameterless show, so both entry points
		/// reset the panels through initRoleView.
		/// </summary>
		public override void show(Dispatcher.Method method,object data){
			base.show(method,data);
			show();
		}
		public override void show(){
			base.show();
			initRoleView();
		}
		/// <summary>
		/// Default layout: role info, play area and photo list visible; head-photo, viewer and
		/// skill panels, both upload buttons and the progress label hidden.
		/// </summary>
		private void initRoleView(){
			GameObjectUtil.show(_root.RoleInfoPanel.gameObject);
			GameObjectUtil.show(_root.PlayPanel.gameObject);
			GameObjectUtil.show(_root.PhotoListPanel.gameObject);
			GameObjectUtil.hide(_root.HeadPhotoPanel.gameObject);
			GameObjectUtil.hide(_root.NormalPhotoPanel.gameObject);
			GameObjectUtil.hide(_root.SkillPanel.gameObject);
			GameObjectUtil.hide(_root.UploadAginButton.gameObject);
			GameObjectUtil.hide(_root.UploadSureButton.gameObject);
			GameObjectUtil.hide(_root.ProgressLabel.gameObject);
			
			
		}
		
		
		
		/// <summary>
		/// Frees the 3D model so the next showRole builds a fresh one instead of adding a second.
		/// </summary>
		public override void hide(){
			base.hide();
			_root.removeEvent(_root.CloseButton,Events.MOUSE_CLICK,closeClick);
			if(_role!=null){
				_role.free();
				_role=null;
			}
		}
		
		private void closeClick(Events evt){
			hide();
		}
		
		
		/// <summary>
		/// Returns from the viewer to the play area and photo list; RoleInfoPanel, HeadPhotoPanel
		/// and SkillPanel keep their current visibility.
		/// </summary>
		private void closePhotoButtonClick(Events evt){
			GameObjectUtil.hide(_root.NormalPhotoPanel.gameObject);
			GameObjectUtil.show(_root.PlayPanel.gameObject);
			GameObjectUtil.show(_root.PhotoListPanel.gameObject);
			GameObjectUtil.hide(_root.UploadAginButton.gameObject);
			GameObjectUtil.hide(_root.UploadSureButton.gameObject);
			GameObjectUtil.hide(_root.ProgressLabel.gameObject);
		}
		
		private void backRoleInfoButtonClick(Events evt){
			initRoleView();
		}
		/// <summary>
		/// Stops at the last index with an alert; with 4 photos, index 3 alerts, while index 2
		/// moves to 3 and the label reads "4/4".
		/// </summary>
		private void nextButtonClick(Events evt){
			if(currentPhotoLocation==GameData.mainRole.photoList.Count-1){
				AlertModule.instance.alert("到达最后一张啦~~");
				return;
			}
			currentPhotoLocation++;
			normalPhotoBG(GameData.mainRole.photoList[currentPhotoLocation]);
			int _temp=currentPhotoLocation+1;
			_root.PhotoCountLabel.text=_temp+"/"+GameData.mainRole.photoList.Count;
		}
		/// <summary>
		/// Mirror of nextButtonClick: index 0 alerts, otherwise it steps back, so index 2 of 5
		/// becomes 1 and the label reads "2/5".
		/// </summary>
		private void prevButtonClick(Events evt){
			if(currentPhotoLocation==0){
				AlertModule.instance.alert("到达首页啦~");
				return;
			}
			currentPhotoLocation--;
			normalPhotoBG(GameData.mainRole.photoList[currentPhotoLocation]);
			int _temp=currentPhotoLocation+1;
			_root.PhotoCountLabel.text=_temp+"/"+GameData.mainRole.photoList.Count;
		}
		/// <summary>
		/// Opens the viewer by hiding the play area and the list; closePhotoButtonClick reverses
		/// it.
		/// </summary>
		private void initPhotoView(){
			GameObjectUtil.show(_root.NormalPhotoPanel.gameObject);
			GameObjectUtil.hide(_root.PlayPanel.gameObject);
			GameObjectUtil.hide(_root.PhotoListPanel.gameObject);
				
		}
		/// <summary>
		/// Each of the four thumbnail handlers returns when the list is null or too short for its
		/// fixed slot, then opens the viewer at index 0 to 3; the third with 5 photos shows "3/5".
		/// </summary>
		private void smallOneBGClick(Events evt){
			if(GameData.mainRole.photoList==null || GameData.mainRole.photoList.Count<1){
				return;
			}
			initPhotoView();
			normalPhotoBG(GameData.mainRole.photoList[0]);
			currentPhotoLocation=0;
			int _temp=currentPhotoLocation+1;
			_root.PhotoCountLabel.text=_temp+"/"+GameData.mainRole.photoList.Count;
		}
		private void smallTwoBGClick(Events evt){
			if(GameData.mainRole.photoList==null || GameData.mainRole.photoList.Count<2){
				return;
			}
			Debug.Log("photoCount:"+GameData.mainRole.photoList.Count);
			initPhotoView();
			normalPhotoBG(GameData.mainRole.photoList[1]);
			currentPhotoLocation=1;
			int _temp=currentPhotoLocation+1;
			_root.PhotoCountLabel.text=_temp+"/"+GameData.mainRole.photoList.Count;
		}
		private void smallThreeBGClick(Events evt){
			if(GameData.mainRole.photoList==null || GameData.mainRole.photoList.Count<3){
				return;
			}
			initPhotoView();
			normalPhotoBG(GameData.mainRole.photoList[2]);
			currentPhotoLocation=2;
			int _temp=currentPhotoLocation+1;
			_root.PhotoCountLabel.text=_temp+"/"+GameData.mainRole.photoList.Count;
		}
		private void smallThourBGClick(Events evt){
			if(GameData.mainRole.photoList==null || GameData.mainRole.photoList.Count<4){
				return;
			}
			initPhotoView();
			normalPhotoBG(GameData.mainRole.photoList[3]);
			currentPhotoLocation=3;
			int _temp=currentPhotoLocation+1;
			_root.PhotoCountLabel.text=_temp+"/"+GameData.mainRole.photoList.Count;
		}
		
		
		/// <summary>
		/// Remembers which skill button was pressed last; skillQueryResult compares it against the
		/// same five literal values.
		/// </summary>
		private String skillType=string.Empty;
		/// <summary>
		/// Each skill button records its skillType and then sends skill_query for _userBean.uid, so
		/// setUserBean must have run first.
		/// </summary>
		private void gunButtonClick(Events evt){
			skillType="wuqi";
			SkillQuerySendBean _send=new SkillQuerySendBean();
			_send.cmd="skill_query";
			_send.uid=_userBean.uid;
			send(_send);
		}
		private void clothButtonClick(Events evt){
			skillType="zhuangbei";
			SkillQuerySendBean _send=new SkillQuerySendBean();
			_send.cmd="skill_query";
			_send.uid=_userBean.uid;
			send(_send);
		}
		private void thunderButtonClick(Events evt){
			skillType="skillOne";
			SkillQuerySendBean _send=new SkillQuerySendBean();
			_send.cmd="skill_query";
			_send.uid=_userBean.uid;
			send(_send);
		}
		private void fireButtonClick(Events evt){
			skillType="skillTwo";
			SkillQuerySendBean _send=new SkillQuerySendBean();
			_send.cmd="skill_query";
			_send.uid=_userBean.uid;
			send(_send);
		}
		private void iceButtonClick(Events evt){
			skillType="skillThree";
			SkillQuerySendBean _send=new SkillQuerySendBean();
			_send.cmd="skill_query";
			_send.uid=_userBean.uid;
			send(_send);
		}
		
		/// <summary>
		/// Public and not called in this class; it shows one of three description panels from the
		/// current skillType, the three skill values share SkillDescPanel, and any other value,
		/// such as the initial empty string, changes nothing.
		/// </summary>
		public void skillQueryResult(){
			Debug.Log("skillType:"+skillType);
			if(skillType=="wuqi"){
				GameObjectUtil.show(_root.GunDescPanel.gameObject);
				GameObjectUtil.hide(_root.SkillDescPanel.gameObject);
				GameObjectUtil.hide(_root.ClothDescPanel.gameObject);
				Debug.Log("gunId:"+GameData.mainRole.skillNewBean.wuqi);
			}else if(skillType=="zhuangbei"){
				GameObjectUtil.hide(_root.GunDescPanel.gameObject);
				GameObjectUtil.hide(_root.SkillDescPanel.gameObject);
				GameObjectUtil.show(_root.ClothDescPanel.gameObject);
			}else if(skillType=="skillOne"){
				GameObjectUtil.hide(_root.GunDescPanel.gameObject);
				GameObjectUtil.show(_root.SkillDescPanel.gameObject);
				GameObjectUtil.hide(_root.ClothDescPanel.gameObject);
			}else if(skillType=="skillTwo"){
				GameObjectUtil.hide(_root.GunDescPanel.gameObject);
				GameObjectUtil.show(_root.SkillDescPanel.gameObject);
				GameObjectUtil.hide(_root.ClothDescPanel.gameObject);
			}else if(skillType=="skillThree"){
				GameObjectUtil.hide(_root.GunDescPanel.gameObject);
				GameObjectUtil.show(_root.SkillDescPanel.gameObject);
				GameObjectUtil.hide(_root.ClothDescPanel.gameObject);
			}
		}
		
		/// <summary>
		/// Opens PhotoModule with literal flags and this user's uid; the meaning of those arguments
		/// lies in PhotoModule.
		/// </summary>
		private void uploadPhotoClick(Events evt){
			PhotoModule.instance.open("false","false",_userBean.uid,"");
		}
		
		
		/// <summary>
		/// On PROCESS it shows the label with the integer from the "process" key plus "%", on
		/// COMPLETE it hides it, and ERROR is only logged.
		/// </summary>
		private void loadPhotoProcess(Events evt){
			if(evt==null){
				Debug.Log("evt is null");
				return;
			}
			if(evt.type==Events.ERROR){
				Debug.Log("load error! error:"+evt.data.get("error"));
				return;
			}
			if(evt.type==Events.PROCESS){
				GameObjectUtil.show(_root.ProgressLabel.gameObject);
				int _process=(int)evt.data.get("process");
				_root.ProgressLabel.text=_process+"%";
			}
			if(evt.type==Events.COMPLETE){
				GameObjectUtil.hide(_root.ProgressLabel.gameObject);
			}
		}
		
		
		
		/// <summary>
		/// Each of the five preset handlers moves the SysBottomBG marker to the clicked object's
		/// local x and y and records a preset path under systemHead/; _headType is left unchanged.
		/// </summary>
		private void photoOneClick(Events evt){
			GameObject _go=(GameObject)evt.data.get("go");
			if(_go==null){
				return;
			}
			sysBottomBGPosition(_go.transform.localPosition.x,_go.transform.localPosition.y);
			_headUrl="systemHead/ZhongJiShiBing1";
		}
		private void sysBottomBGPosition(float x,float y){
			// z is always 0; only the x and y of the clicked object carry over.
			_root.SysBottomBG.transform.localPosition=new Vector3(x,y,0);
		}
		private void photoTwoClick(Events evt){
			GameObject _go=(GameObject)evt.data.get("go");
			if(_go==null){
				return;
			}
			sysBottomBGPosition(_go.transform.localPosition.x,_go.transform.localPosition.y);
			_headUrl="systemHead/ZhanDanRen1";
		}
		private void photoThreeClick(Events evt){
			GameObject _go=(GameObject)evt.data.get("go");
			if(_go==null){
				return;
			}
			sysBottomBGPosition(_go.transform.localPosition.x,_go.transform.localPosition.y);
			_headUrl="systemHead/ZhongJiGongJianShou1";
		}
		private void photoFourClick(Events evt){
			GameObject _go=(GameObject)evt.data.get("go");
			if(_go==null){
				return;
			}
			sysBottomBGPosition(_go.transform.localPosition.x,_go.transform.localPosition.y);
			_headUrl="systemHead/ZhongJiMoFaShi1";
		}
		private void photoFiveClick(Events evt){
			GameObject _go=(GameObject)evt.data.get("go");
			if(_go==null){
				return;
			}
			sysBottomBGPosition(_go.transform.localPosition.x,_go.transform.localPosition.y);
			_headUrl="systemHead/YingYongShengQiShi1";
		}
		/// <summary>
		/// Switches to preset mode and clears the uploaded preview; _headUrl is kept, so an earlier
		/// preset choice still stands.
		/// </summary>
		private void sysPhotoClick(Events evt){
			_headType="system";
			_root.PlayPhotoBG.mainTexture=null;
		}
		
		/// <summary>
		/// Opens PhotoModule for a head upload and marks upload mode, so preserveClick will route
		/// through headPhotoData.
		/// </summary>
		private void uploadHeadClick(Events evt){
			PhotoModule.instance.open("true","","","");
			
			_headType="upload";
		}
		/// <summary>
		/// Public; it stores the URL for saving, then fits the texture into a 150 by 143 box;
		/// MakePixelPerfect runs before the scale is assigned, so the computed scale is the one
		/// that stays.
		/// </summary>
		public void headBackLoad(Texture texture,String _url){
			_headUrl=_url;
			Debug.Log("_headUrl"+_headUrl);
			
			List<int> _scales=scaleChange(texture,150,143);
			_root.PlayPhotoBG.mainTexture=null;
			_root.PlayPhotoBG.mainTexture=texture;
			_root.PlayPhotoBG.MakePixelPerfect();
			if(_scales!=null){
				_root.PlayPhotoBG.transform.localScale=new Vector3(_scales[0],_scales[1],0);
			}
			
		}
		/// <summary>
		/// Loads at most the first four photos, one loader per URL; each result is later matched
		/// back to a slot by URL.
		/// </summary>
		public void updateThumbnail(){
			if(GameData.mainRole.photoList==null){
				return;
			}
			for(int i=0;i<GameData.mainRole.photoList.Count;i++){
				if(i>3){
					break;
				}
				updateThumbnailOne(GameData.mainRole.photoList[i]);
			}
		}
		/// <summary>
		/// Complete and error both go to loadThumbnailOne, which branches on evt.type.
		/// </summary>
		private void updateThumbnailOne(String headUrl){
			Debug.Log("headUrl:"+headUrl);
			WebLoader _loader=new WebLoader();
			_loader.load(headUrl);
			_loader.addEventListener(Events.COMPLETE,loadThumbnailOne);
			_loader.addEventListener(Events.ERROR,loadThumbnailOne);
		}
		/// <summary>
		/// Picks the slot by comparing the returned "url" with list entries 0 to 3 in order, so if
		/// the same URL appears twice the earlier slot is filled each time; each image is fitted
		/// into 50 by 50.
		/// </summary>
		private void loadThumbnailOne(Events evt){
			if(evt==null){
				Debug.Log("evt is null");
				return;
			}
			if(evt.type==Events.ERROR){
				Debug.Log("load error! error:"+evt.data.get("error"));
				return;
			}
			WWW _web=(WWW)evt.data.get("web");
			String _photoUrl=(String)evt.data.get("url");
			Debug.Log("photoUrl:"+_photoUrl);
			if(_web==null){
				Debug.Log("web is null");
				return;
			}
			if(_web.texture==null){
				Debug.Log("web.texture is null");
				return;
			}
			Debug.Log(_web.texture.width+" "+_web.texture.height);
			List<int> _scales=scaleChange(_web.texture,50,50);
			
			if(_photoUrl==GameData.mainRole.photoList[0]){
				_root.SmallOneBG.mainTexture=_web.texture;
				_root.SmallOneBG.MakePixelPerfect();
				_root.SmallOneBG.transform.localScale=new Vector3(_scales[0],_scales[1],0);
			}else if(_photoUrl==GameData.mainRole.photoList[1]){
				_root.SmallTwoBG.mainTexture=_web.texture;
				_root.SmallTwoBG.MakePixelPerfect();
				_root.SmallTwoBG.transform.localScale=new Vector3(_scales[0],_scales[1],0);
			}else if(_photoUrl==GameData.mainRole.photoList[2]){
				_root.SmallThreeBG.mainTexture=_web.texture;
				_root.SmallThreeBG.MakePixelPerfect();
				_root.SmallThreeBG.transform.localScale=new Vector3(_scales[0],_scales[1],0);
			}else if(_photoUrl==GameData.mainRole.photoList[3]){
				_root.SmallThourBG.mainTexture=_web.texture;
				_root.SmallThourBG.MakePixelPerfect();
				_root.SmallThourBG.transform.localScale=new Vector3(_scales[0],_scales[1],0);
			}
		}
		/// <summary>
		/// Each call makes its own loader, so if two loads are in flight, whichever completes last
		/// sets the viewer image.
		/// </summary>
		private void normalPhotoBG(String headUrl){
			WebLoader _loader=new WebLoader();
			_loader.load(headUrl);
			_loader.addEventListener(Events.COMPLETE,loadNormalPhoto);
			_loader.addEventListener(Events.ERROR,loadNormalPhoto);
		}
		/// <summary>
		/// No scaling is applied here; MakePixelPerfect shows the photo at its own pixel size.
		/// </summary>
		private void loadNormalPhoto(Events evt){
			if(evt==null){
				Debug.Log("evt is null");
				return;
			}
			if(evt.type==Events.ERROR){
				Debug.Log("load error! error:"+evt.data.get("error"));
				return;
			}
			WWW _web=(WWW)evt.data.get("web");
			if(_web==null){
				Debug.Log("web is null");
				return;
			}
			if(_web.texture==null){
				Debug.Log("web.texture is null");
				return;
			}
			Debug.Log(_web.texture.width+" "+_web.texture.height);
			_root.NormalPhotoBG.mainTexture=_web.texture;
			_root.NormalPhotoBG.MakePixelPerfect();
		}
		
		/// <summary>
		/// Loads a head image from a URL into PhotoBG through loadImage; used when the bean's
		/// headType is "1".
		/// </summary>
		private void uploadHeadClickTwo(String headUrl){
			WebLoader _loader=new WebLoader();
			_loader.load(headUrl);
			
			_loader.addEventListener(Events.COMPLETE,loadImage);
			_loader.addEventListener(Events.ERROR,loadImage);
		}
		/// <summary>
		/// Same checks as the other loaders, then it fits the image into 50 by 50 on PhotoBG.
		/// </summary>
		private void loadImage(Events evt){
			if(evt==null){
				Debug.Log("evt is null");
				return;
			}
			if(evt.type==Events.ERROR){
				Debug.Log("load error! error:"+evt.data.get("error"));
				return;
			}
			WWW _web=(WWW)evt.data.get("web");
			if(_web==null){
				Debug.Log("web is null");
				return;
			}
			if(_web.texture==null){
				Debug.Log("web.texture is null");
				return;
			}
			Debug.Log(_web.texture.width+" "+_web.texture.height);
			Texture2D _t2d=_web.texture;
			
			
			List<int> _scales=scaleChange(_t2d,50,50);
			
			
			_root.PhotoBG.mainTexture=_web.texture;
			_root.PhotoBG.MakePixelPerfect();
			if(_scales!=null){
				_root.PhotoBG.transform.localScale=new Vector3(_scales[0],_scales[1],0);
			}
		}
		/// <summary>
		/// Fits while keeping the aspect ratio: width is set to the target, height to width divided
		/// by the ratio, and if that height is too tall it is clamped and width recomputed.
		/// Example: 300x200 into 150x143 gives [150,100]; 200x400 into 50x50 gives 100, too tall,
		/// so [25,50]. Casts truncate.
		/// </summary>
		private List<int> scaleChange(Texture texture,int width,int height){
			List<int> _arr=new List<int>();
			int _width=texture.width;
			int _height=texture.height;
			float _scale=(float)texture.width/texture.height;
			_width=width;
			float _t=(float)_width/_scale;
			_height=(int)_t;
			if(_height>height){
				_height=height;
				_t=(float)_height*_scale;
				_width=(int)_t;
			}
			// The list always holds exactly two entries, width then height, which callers read as
			// [0] and [1].
			_arr.Add(_width);
			_arr.Add(_height);
			return _arr;
		}
		/// <summary>
		/// Hands the uid and current _headUrl to PhotoModule.saveHandler; preserveClick calls it in
		/// upload mode.
		/// </summary>
		public void headPhotoData(){
			PhotoModule.instance.saveHandler("true",_userBean.uid,_headUrl);
		}
		
		
		
		/// <summary>
		/// Applies the same layout as initRoleView.
		/// </summary>
		private void backButtonClick(Events evt){
			GameObjectUtil.show(_root.RoleInfoPanel.gameObject);
			GameObjectUtil.show(_root.PlayPanel.gameObject);
			GameObjectUtil.show(_root.PhotoListPanel.gameObject);
			GameObjectUtil.hide(_root.HeadPhotoPanel.gameObject);
			GameObjectUtil.hide(_root.NormalPhotoPanel.gameObject);
			GameObjectUtil.hide(_root.SkillPanel.gameObject);
			GameObjectUtil.hide(_root.UploadAginButton.gameObject);
			GameObjectUtil.hide(_root.UploadSureButton.gameObject);
			GameObjectUtil.hide(_root.ProgressLabel.gameObject);
		}
		
		/// <summary>
		/// Opens the skill view with the gun panel preselected and queries with skillType "wuqi",
		/// so the result keeps that panel.
		/// </summary>
		private void skillClick(Events evt){
			GameObjectUtil.hide(_root.RoleInfoPanel.gameObject);
			GameObjectUtil.hide(_root.HeadPhotoPanel.gameObject);
			GameObjectUtil.hide(_root.NormalPhotoPanel.gameObject);
			GameObjectUtil.hide(_root.ClothDescPanel.gameObject);
			GameObjectUtil.hide(_root.PhotoListPanel.gameObject);
			GameObjectUtil.show(_root.PlayPanel.gameObject);
			GameObjectUtil.show(_root.SkillPanel.gameObject);
			GameObjectUtil.show(_root.GunDescPanel.gameObject);
			GameObjectUtil.hide(_root.SkillDescPanel.gameObject);
			GameObjectUtil.hide(_root.ClothDescPanel.gameObject);
			skillType="wuqi";
			SkillQuerySendBean _send=new SkillQuerySendBean();
			_send.cmd="skill_query";
			_send.uid=_userBean.uid;
			send(_send);
			
		}
		private void preserveClick(Events evt){
			// For a preset head, only the chosen resource path is sent. If _headUrl does not hold
			// a preset path, nothing is sent.
			if(_headType=="system" && _userBean.uid!=null && _headUrl!=null && _headUrl.StartsWith("systemHead/",StringComparison.Ordinal)){
				HeadPhotoSendBean _send=new HeadPhotoSendBean();
				_send.cmd="headPhoto_save";
				_send.uid=_userBean.uid;
				_send.headUrl=_headUrl;
				send(_send);
			}else if(_headType=="upload"){
				headPhotoData();
			}
		}
		
		/// <summary>
		/// Shows only the head-photo panel among these six panels.
		/// </summary>
		private void updateHeadPhotoClick(Events evt){
			GameObjectUtil.hide(_root.RoleInfoPanel.gameObject);
			GameObjectUtil.hide(_root.PlayPanel.gameObject);
			GameObjectUtil.hide(_root.PhotoListPanel.gameObject);
			GameObjectUtil.show(_root.HeadPhotoPanel.gameObject);
			GameObjectUtil.hide(_root.NormalPhotoPanel.gameObject);
			GameObjectUtil.hide(_root.SkillPanel.gameObject);
		}
		
		/// <summary>
		/// Shows the window first, which resets the panels, then either requests role info by uid
		/// or applies the bean at once; roleBean must be non-null because its uid is read for the
		/// log.
		/// </summary>
		public void open(OtherUserBean roleBean,Dispatcher.Method backMethod,Boolean needServerData){
			show(backMethod,null);
			Debug.Log("cityRoleBean:"+roleBean.uid);
			if(needServerData){
				RequestRoleInfoSendBean _send=new RequestRoleInfoSendBean();
				_send.cmd="req_role_info";
				_send.uid=roleBean.uid;
				send(_send);
			}else{
				setUserBean(roleBean);
			}
		}
		/// <summary>
		/// With needServerData false it only shows the window and no bean is set, so handlers
		/// reading _userBean need a later setUserBean.
		/// </summary>
		public void openRoleInfo(String uid,Dispatcher.Method backMethod,Boolean needServerData){
			show(backMethod,null);
			if(needServerData){
				RequestRoleInfoSendBean _send=new RequestRoleInfoSendBean();
				_send.cmd="req_role_info";
				_send.uid=uid;
				send(_send);
			}
		}
		
		/// <summary>
		/// headType "1" loads the head from a URL asynchronously; any other value takes a texture
		/// from GamePool by the same key. enterType 1 also resets the layout, while setUserBean
		/// passes 0.
		/// </summary>
		public void saveAndUploadHead(String headType,String headUrl,int enterType){
			if(headType=="1"){
				uploadHeadClickTwo(headUrl);
			}else{
				Texture2D _t2d=GamePool.instance.getTexture(headUrl);
				_root.PhotoBG.mainTexture=_t2d;
				_root.PhotoBG.MakePixelPerfect();
			}
			if(enterType==1){
				initRoleView();
			}
			
		}
		
		/// <summary>
		/// Clamps the bean's level to at least 1; thumbnails always come from
		/// GameData.mainRole.photoList, whichever bean is passed.
		/// </summary>
		public void setUserBean(OtherUserBean roleBean){
			this._userBean=roleBean;
			if(_userBean.level<=0){
				_userBean.level=1;
			}
			updateThumbnail();
			saveAndUploadHead(_userBean.headType,_userBean.headUrl,0);
			
			// Only for the main player's own bean: its level is clamped and its roleKind must
			// exist in roleXMLMap, or the method returns before showRole and no model appears.
			if(roleBean.uid!=GameData.mainRole.uid){
				
			}else{
				if(GameData.mainRole.level<1){
					GameData.mainRole.level=1;
				}
				
				RoleXMLBean _xmlbean=(RoleXMLBean)GameData.roleXMLMap.get(GameData.mainRole.roleKind+"");
				if(_xmlbean==null){
					Debug.Log("no find roleXMLBean, "+GameData.mainRole.roleKind);
					return;
				}
			}
			showRole();
		}
		
		/// <summary>
		/// A roleKind containing "Female" selects the female body, and any other value selects the
		/// male one. The old model is freed, and if "RS_MaleBody" or "RS_FemaleBody" is missing
		/// from roleXMLMap it returns with no model. Otherwise it places the model at y -200 with
		/// scale 350, starts it and dresses it.
		/// </summary>
		private void showRole(){
			Boolean _isMale=false;
			String _roleKind=_userBean.roleKind;
			if(_roleKind.IndexOf("Female")>=0){
				_isMale=false;
			}else{
				_isMale=true;
			}
			if(_role!=null){
				_role.free();
				_role=null;
			}
			String _kind="";
			if(_isMale){
				_kind="Male";
			}else{
				_kind="Female";
			}
			String _roleName="RS_"+_kind+"Body";
			float _y=-200;
			float _scale=350;
			
			RoleXMLBean _bean=(RoleXMLBean)GameData.roleXMLMap.get(_roleName);
			if(_bean==null){
				return;
			}
			_role=new Role(_roleName,GameData.MainUICameraContainer,null,false);
			_role.groupName=GameConstants.defence;
			_role.changeAniLinkName(_kind);
			_role.sprite.show();
			_role.sprite.unityGO.transform.localRotation=Quaternion.Euler(new Vector3(0,0,0));
			_role.sprite.unityGO.transform.localPosition=new Vector3(0,_y,0);
			_role.sprite.unityGO.transform.localScale=new Vector3(_scale,_scale,_scale);
			_role.start();
			changeSkin();
			
		}
		
		/// <summary>
		/// Needs _role set, which holds because only showRole calls it, right after creation; the
		/// nine bean fields go in this fixed order, then the shader and render layer change.
		/// </summary>
		private void changeSkin(){
			_role.characterCustomize(_userBean.hat,_userBean.hair,_userBean.glass,_userBean.face,_userBean.beard,
			                         _userBean.top,_userBean.trousers,_userBean.shoes,_userBean.gun);
			
			GameUtil.changeBodyShader(_role.sprite.unityGO,"Game/Building Single");
			GameObjectUtil.changeLayer(_role.sprite.unityGO,GameConstants.screenRenderLayer);
			
		}
		
	}
}
