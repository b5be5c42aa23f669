using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace VelteLix
{
	// Picks a picture from the device's album (the "Photos" folder of the persistent data path)
	// for the role screen: as the head photo, handed to RoleModule.headBackLoad, or as a new photo
	// of the player, saved on the server. saveHandler sends the picture's url: a head as
	// headPhoto (answered through HeadPhotoResult), a photo as headPhoto_save (PhotoSaveResult).
	public class PhotoModule : ModuleInterfaceNGUI
	{
		private static PhotoModule _instance;

		private static string[] _pictureKinds = new string[]{".png", ".jpg", ".jpeg"};

		private PhotoView _root;

		private NGUIScrollView _scrollView;

		private bool _isHead;

		private string _uid = string.Empty;

		public PhotoModule()
		{
			init();
		}

		public static PhotoModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new PhotoModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("PhotoView");
			_root = (PhotoView)view;
			_root.layer = NUIInterface.MiddleLayer + 2;
			_scrollView = new NGUIScrollView(_root.Grid, false);
			_root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, closeClick);
			hide();
		}

		// isHead "true" picks the head photo; isCamera "true" asks for the camera, which this
		// device lacks, so the album opens; a url given is taken as the picture at once.
		public void open(string isHead, string isCamera, string uid, string url)
		{
			_isHead = isHead == "true";
			_uid = StringUtil.chgSpace(uid);
			url = StringUtil.chgSpace(url);
			if(url != string.Empty)
			{
				loadPicture(url);
				return;
			}
			if(isCamera == "true")
			{
				PushMessageModule.instance.alert("没有相机,请从相册选择");
			}
			show();
			_root.FightDataTitle.text = _isHead ? "选择头像" : "上传照片";
			showAlbum();
		}

		public void saveHandler(string isHead, string uid, string url)
		{
			WaitingModule.instance.show();
			HeadPhotoSendBean bean = new HeadPhotoSendBean();
			bean.cmd = isHead == "true" ? "headPhoto" : "headPhoto_save";
			bean.uid = StringUtil.chgSpace(uid);
			bean.headUrl = StringUtil.chgSpace(url);
			send(bean);
		}

		private static string albumPath
		{
			get
			{
				return Path.Combine(Application.persistentDataPath, "Photos");
			}
		}

		private void showAlbum()
		{
			// Rows go back to the pool; a row taken again gets its click handler only once.
			_scrollView.clear();
			if(!Directory.Exists(albumPath))
			{
				PushMessageModule.instance.alert("相册中没有图片");
				return;
			}
			List<string> files = new List<string>(Directory.GetFiles(albumPath));
			files.Sort(StringComparer.Ordinal);
			foreach(string file in files)
			{
				if(Array.IndexOf(_pictureKinds, Path.GetExtension(file).ToLower()) >= 0)
				{
					createItem("file://" + file, Path.GetFileName(file));
				}
			}
			if(_scrollView.getCount() == 0)
			{
				PushMessageModule.instance.alert("相册中没有图片");
			}
			_scrollView.refresh();
		}

		private void createItem(string url, string name)
		{
			PhotoItemBean bean = new PhotoItemBean();
			bean.url = url;
			GameObject go = _scrollView.addElement("PhotoListItem");
			if(go == null)
			{
				Debug.Log("PhotoListItem is null");
				return;
			}
			GameObjectUtil.findChild(go, "NameLabel").GetComponent<UILabel>().text = name;
			bean.photo = GameObjectUtil.findChild(go, "PhotoBG").GetComponent<UITexture>();
			// Stored on the row, so a click finds its picture from the GameObject alone.
			go.GetComponent<SaveData>().data.put("PhotoItemBean", bean);
			_root.addGoEvent(go, Events.MOUSE_CLICK, itemClick);

			WebLoader loader = new WebLoader();
			loader.addEventListener(Events.COMPLETE, thumbnailLoaded);
			loader.load(url);
		}

		private void thumbnailLoaded(Events evt)
		{
			WWW web = (WWW)evt.data.get("web");
			string url = (string)evt.data.get("url");
			if(web == null || web.texture == null)
			{
				return;
			}
			foreach(GameObject go in _scrollView.getItemList())
			{
				PhotoItemBean bean = (PhotoItemBean)go.GetComponent<SaveData>().data.get("PhotoItemBean");
				if(bean != null && bean.url == url)
				{
					bean.photo.mainTexture = web.texture;
				}
			}
		}

		private void itemClick(Events evt)
		{
			GameObject go = (GameObject)evt.data.get("go");
			PhotoItemBean bean = (PhotoItemBean)go.GetComponent<SaveData>().data.get("PhotoItemBean");
			if(bean != null)
			{
				loadPicture(bean.url);
			}
		}

		private void loadPicture(string url)
		{
			WebLoader loader = new WebLoader();
			loader.addEventListener(Events.COMPLETE, pictureLoaded);
			loader.addEventListener(Events.ERROR, pictureLoaded);
			loader.load(url);
		}

		private void pictureLoaded(Events evt)
		{
			if(evt.type == Events.ERROR)
			{
				PushMessageModule.instance.alert("图片读取失败");
				return;
			}
			WWW web = (WWW)evt.data.get("web");
			string url = (string)evt.data.get("url");
			if(isShow)
			{
				hide();
			}
			if(_isHead)
			{
				RoleModule.instance.headBackLoad(web.texture, url);
			}
			else
			{
				saveHandler("false", _uid, url);
			}
		}

		private void closeClick(Events evt)
		{
			hide();
		}
	}

	// One picture of the album.
	public class PhotoItemBean
	{
		public UITexture photo;
		public string url;
	}
}
