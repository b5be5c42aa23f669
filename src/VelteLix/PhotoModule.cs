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

		private List<PhotoItemBean> _itemList = new List<PhotoItemBean>();

		private List<GameObject> _looseRows = new List<GameObject>();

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
			clearList();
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
			if(_itemList.Count == 0)
			{
				PushMessageModule.instance.alert("相册中没有图片");
			}
			_scrollView.refresh();
		}

		private void createItem(string url, string name)
		{
			PhotoItemBean bean = new PhotoItemBean();
			bean.url = url;
			bean.go = createRow("PhotoListItem");
			itemWidget<UILabel>(bean.go, "NameLabel").text = name;
			bean.photo = itemWidget<UITexture>(bean.go, "PhotoBG");
			_root.addGoEvent(bean.go, Events.MOUSE_CLICK, itemClick);
			_itemList.Add(bean);

			WebLoader loader = new WebLoader();
			loader.addEventListener(Events.COMPLETE, thumbnailLoaded);
			loader.load(url);
		}

		private void thumbnailLoaded(Events evt)
		{
			WWW web = (WWW)evt.data.get("web");
			string url = (string)evt.data.get("url");
			for(int i = 0; i < _itemList.Count; i++)
			{
				if(_itemList[i].url == url && web != null && web.texture != null)
				{
					_itemList[i].photo.mainTexture = web.texture;
				}
			}
		}

		private GameObject createRow(string libName)
		{
			GameObject go = GamePool.instance.createGameObject(libName);
			if(go == null)
			{
				go = new GameObject(libName);
			}
			if(_scrollView.addElement(go) == null)
			{
				// With no scroll list to hold it, the row goes straight under the grid.
				go.transform.parent = _root.Grid.transform;
				GameObjectUtil.show(go);
				_looseRows.Add(go);
			}
			return go;
		}

		// A row from a blank pool object has no children, so the named one is made here.
		private static T itemWidget<T>(GameObject go, string name) where T : Component
		{
			GameObject child = GameObjectUtil.findChild(go, name);
			if(child == null)
			{
				child = new GameObject(name);
				child.transform.parent = go.transform;
			}
			T widget = child.GetComponent<T>();
			return widget != null ? widget : child.AddComponent<T>();
		}

		private void clearList()
		{
			for(int i = 0; i < _itemList.Count; i++)
			{
				_root.removeGoEvent(_itemList[i].go, Events.MOUSE_CLICK, itemClick);
			}
			_itemList.Clear();
			_scrollView.clear();
			for(int i = 0; i < _looseRows.Count; i++)
			{
				UnityEngine.Object.Destroy(_looseRows[i]);
			}
			_looseRows.Clear();
		}

		private void itemClick(Events evt)
		{
			GameObject go = (GameObject)evt.data.get("go");
			for(int i = 0; i < _itemList.Count; i++)
			{
				if(_itemList[i].go == go)
				{
					loadPicture(_itemList[i].url);
					return;
				}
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
		public GameObject go;
		public UITexture photo;
		public string url;
	}
}
