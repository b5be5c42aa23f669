/*
 * Pools Unity GameObjects and Texture2D assets so that instances loaded from Resources are reused
 * instead of loaded again. Callers pass createGameObject or getTexture either a full path or a
 * library name, and getLibraryPath resolves library names through the map that parseLibraryXML
 * fills, so that method must run before names resolve. Returning an object through gcGameObject,
 * or a texture through gcTexture, puts it back on its per-path idle list with a timestamp. A
 * repeating timer started in the constructor destroys or unloads entries that have sat idle longer
 * than _maxGCTime. Idle objects sit under the GamePool root and handed-out ones under
 * GamePoolTemp, and both roots are kept across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Xml;
namespace VelteLix
{
	/// <summary>
	/// GameObject 对象池
	/// </summary>
	public class GamePool : EventDispatcher
	{
		/// <summary>
		/// Root that idle pooled instances are parented to; gcGameObject moves returned objects
		/// here and hides them.
		/// </summary>
		private GameObject _pooGO;		
		/// <summary>
		/// Root that createGameObject parents handed-out instances to, so they also live under a
		/// persistent object.
		/// </summary>
		private GameObject _pooTempGO;		
		private Timer _timer;
		/// <summary>
		/// Maps a resolved resource path to the List&lt;GameObject&gt; of idle instances waiting
		/// for reuse.
		/// </summary>
		private HashMap _poolMap = new HashMap();		
		/// <summary>
		/// Maps a resolved path to its loaded prefab, so Resources.Load normally runs once per
		/// path.
		/// </summary>
		private HashMap _resMap = new HashMap();		
		/// <summary>
		/// Maps a resolved path to the list of idle TexturePoolBean entries whose refCount has
		/// reached zero.
		/// </summary>
		private HashMap _poolTexMap = new HashMap();		
		/// <summary>
		/// Maps a texture to its bean, which is shared by every holder of that texture, so refCount
		/// counts all of them.
		/// </summary>
		private HashMap _textureMap = new HashMap();		
		private HashMap _libraryMap = new HashMap();		
		/// <summary>
		/// Idle age, in getTimer units, before the sweep discards an entry. An entry stamped at 100
		/// is dropped by the first sweep after getTimer passes 160.
		/// </summary>
		private float _maxGCTime = 60f;
		public GamePool()
		{
			
			_pooGO = GameObject.Find ("GamePool");
			if(_pooGO == null){
				_pooGO = new GameObject();
				_pooGO.name = "GamePool";			
			}
			GameObject.DontDestroyOnLoad(_pooGO);
			_pooTempGO = GameObject.Find ("GamePoolTemp");
			if(_pooTempGO == null){
				_pooTempGO = new GameObject();
				_pooTempGO.name = "GamePoolTemp";			
				
			}
			GameObject.DontDestroyOnLoad(_pooTempGO);
			// Sweeps run only when this timer fires, so an expired entry can outlive _maxGCTime by
			// up to one interval.
			_timer = new Timer(3000);
			_timer.addEventListener(Events.TIMER,timerHandler);
			_timer.start();
		}
		
		
		private static GamePool _instance = null;
		/// <summary>
		/// 清理对象池内存
		/// </summary>
		public void clearPool(){
			Debug.Log("清理对象池");
			if(_pooGO != null){
				GameObject.Destroy(_pooGO);				 
				_pooGO = null;
			}
			if(_pooTempGO != null){
				GameObject.Destroy(_pooTempGO);				 
				_pooTempGO = null;
			}
			_pooGO = new GameObject();
			_pooGO.name = "GamePool";				
			GameObject.DontDestroyOnLoad(_pooGO);
			_pooTempGO = new GameObject();
			_pooTempGO.name = "GamePoolTemp";			
			GameObject.DontDestroyOnLoad(_pooTempGO);
		}
		/// <summary>
		/// Created lazily on first access, and creating it starts the sweep timer.
		/// </summary>
		public static GamePool instance{
			get{
				if(_instance == null){
					_instance = new GamePool();
				}
				return _instance;
			}
		}
		/// <summary>
		/// 获取对象池
		/// </summary>
		/// <returns>对象池.</returns>
		public GameObject getGamePool(){
			return _pooGO;
		}
		public GameObject getTempGamePool(){
			return _pooTempGO;
		}		
		/// <summary>
		/// 定时垃圾回收对象
		/// </summary>
		/// <param name="evt">Evt.</param>
		private void timerHandler(Events evt){
			ArrayList keyList = _poolMap.getKeyList();
			try{
				keyList = _poolMap.getKeyList();
				List<GameObject> list;
				List<TexturePoolBean> texList;
				TexturePoolBean bean;
				GameObject go;
				SaveData saveData;
				int key, keyLength;
				
				//gameobject
				keyLength = keyList.Count;
				for(key = 0; key < keyLength; key++){
					list = (List<GameObject>)_poolMap.get(keyList[key]);
					if(list == null){
						continue;
					}
					int index;
					for(index = 0; index < list.Count; index++){
						go = list[index];
						if(go == null){
							continue;
						}
						saveData = GameObjectUtil.getSaveDataComponent(go);
						if(saveData == null){
							continue;
						}
						// The lastGCTime > 0 guard matters because createGameObject resets the
						// stamp to 0 on hand-out, so an object still in use is never expired here.
						if(getTimer() - saveData.lastGCTime > _maxGCTime && saveData.lastGCTime > 0){
							list.Remove(go);
							destoryGO(go);
						}
					}
				}
				
				//texture
				
				keyList = _poolTexMap.getKeyList();
				keyLength = keyList.Count;
				for(key = 0; key < keyLength; key++){
					texList = (List<TexturePoolBean>)_poolTexMap.get(keyList[key]);
					if(texList == null){
						continue;
					}
					int index;
					for(index = 0; index < texList.Count; index++){
						bean = texList[index];
						if(bean == null){
							continue;
						}
						// Uses the same expiry rule for textures. gcTexture stamps a bean only
						// when its refCount drops to zero.
						if(getTimer() - bean.lastGCTime > _maxGCTime && bean.lastGCTime > 0){
							texList.Remove(bean);
							// The bean is removed from the texture map before unloading, so a
							// later getTexture loads again and builds a fresh bean.
							_textureMap.remove(bean.texture);
							Resources.UnloadAsset(bean.texture);
							bean.texture = null;
							bean = null;
						}
					}
				}
			}catch(Exception e){
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}
		/// <summary>
		/// 清理没有被引用的资源并且垃圾回收
		/// </summary>
		public void gc(){
			Resources.UnloadUnusedAssets();			
			GC.Collect();
		}
		/// <summary>
		/// 删除对象
		/// </summary>
		/// <param name="go">Go.</param>
		private void destoryGO(GameObject go){
			SaveData data=null;
			XffectPlayer[] xffectPlayers=null;
			try{
				data = GameObjectUtil.getSaveDataComponent(go);
				if(data != null){
					if(data.data != null){
						data.data.clear();
					}
					xffectPlayers = data.xffectPlayer;
					if(xffectPlayers != null){
						for(int i = 0; i< xffectPlayers.Length;i++){
							xffectPlayers[i].free();
						}
					}
					data.xffectPlayer = null;
					xffectPlayers = null;
				}
				GameObject.Destroy(go);
			}catch(Exception e){
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}
		/// <summary>
		/// 从对象池中拿出物体,如果池中没有,则创建新对象
		/// </summary>
		/// <returns>The game object.</returns>
		/// <param name="resource">Resource.</param>
		public GameObject createGameObject(string resource){
			GameObject go = null;
			string path = string.Empty;
			SaveData data = null;
			try{
				//如果不为空,则是模板地址
				if(resource == string.Empty || resource == null){
					return go;
				}
				//是否为路径,如果不是则直接是libraryName,需要获取path
				if(resource.IndexOf("/") < 0){
					path = getLibraryPath(resource);
				}else{
					path = resource;
				}
				//尝试再次获取路径
				if(path == string.Empty || path == null){
					Debug.Log(path  + " is null, resource:" + resource);
					return go;
				}
				//用模板地址作为key
				List<GameObject> list = (List<GameObject>)_poolMap.get(path);
				if(list ==null){
					list = new List<GameObject>();
					_poolMap.put(path,list);
				}
				// Takes the first idle instance. A null or destroyed entry at index 0 is dropped,
				// and a new instance is created instead of trying the next entry.
				if(list.Count > 0){
					go =list[0];
					if(go == null){
						list.RemoveAt(0);
						Debug.Log("GamePool index 0, go is null");
					}
					list.Remove(go);
				}
				if(go == null){
					go = createNewGameObject(path);
				}
				data = GameObjectUtil.getSaveDataComponent(go);
				if(data != null){
					data.gc = "N";
					// A stamp of 0 marks the object as in use, which the sweep's lastGCTime > 0
					// check relies on.
					data.lastGCTime = 0;
				}
				// Setting parent keeps the world position, so the local position is saved and
				// restored to keep the same local offset under the temp root.
				Vector3 position=go.transform.localPosition;
				go.transform.parent = _pooTempGO.transform;
				go.transform.localPosition = position;
				// resetColor also hides the object, so callers receive it inactive.
				resetColor(go);
				GameObjectUtil.hide(go);
			}catch(Exception e){
				Debug.Log("Error:"+path+" , "+resource + "\n" + e.Message + "\n" + e.StackTrace);
			}
			return go;
		}
		/// <summary>
		/// 回复颜色
		/// </summary>
		/// <param name="go">Go.</param>
		public void resetColor(GameObject go){
			if(go == null){
				return  ;
			}
			// GetComponentsInChildren skips inactive objects by default, so the object is shown
			// first to make its renderers visible to the search.
			if(!go.activeSelf){
				GameObjectUtil.show(go);
			}
			SaveData saveData = go.GetComponent<SaveData>();
			if(saveData == null){
				return  ;
			}
			Renderer[] list = go.GetComponentsInChildren<Renderer>();
			if(list != null && list.Length > 0){
				for(int i = 0; i < list.Length; i++){
					Renderer renderer = list[i];
					if(renderer == null){
						continue;
					}
					// Only renderers that saveColor recorded are restored; all others are left
					// unchanged.
					if(!saveData.colorMap.contains(renderer.gameObject)){
						continue;
					}
					Color color = (Color)saveData.colorMap.get(renderer.gameObject);
					if(renderer.material != null &&renderer.material.HasProperty("_Color")){
						GameUtil.changeColor(renderer.gameObject,color,0f);
					}
				}
			}			
			// This hide is reached only when SaveData exists. The earlier return leaves the object
			// shown.
			GameObjectUtil.hide(go);
		}
		/// <summary>
		/// 存储颜色
		/// </summary>
		/// <param name="go">Go.</param>
		public void saveColor(GameObject go){
			if(go == null){
				return  ;
			}
			if(!go.activeSelf){
				GameObjectUtil.show(go);
			}
			SaveData saveData = go.GetComponent<SaveData>();
			if(saveData == null){
				return  ;
			}
			Renderer[] list = go.GetComponentsInChildren<Renderer>();
			if(list != null && list.Length > 0){
				for(int i = 0; i < list.Length; i++){
					Renderer renderer = list[i];
					if(renderer == null){
						continue;
					}
					//默认白色
					Color color = Color.white;
					// Renderers whose material has no _Color get no entry, so the white default is
					// never stored.
					if(renderer.material != null &&renderer.material.HasProperty("_Color")){
						color = renderer.material.color;
						saveData.colorMap.put(renderer.gameObject,new Color(color.r,color.g,color.b,color.a));
					}
				}
			}
		}
		/// <summary>
		/// 是否垃圾回收
		/// </summary>
		/// <param name="go">Go.</param>
		public bool isGC(GameObject go){
			try{
				if(go == null){
					return false;
				}
				SaveData saveData = GameObjectUtil.getSaveDataComponent(go);
				if(saveData == null){
					return false;
				}
				string path = StringUtil.chgSpace(saveData.libraryName);
				//是否为路径,如果不是则直接是libraryName,需要获取path
				if(path.IndexOf("/") < 0){
					path = getLibraryPath(path);
				}
				List<GameObject> list = (List<GameObject>)_poolMap.get(path);
				if(list == null || list.Count == 0){
					return false;
				}
				if(list.Contains(go)){
					return true;
				}
			}catch(Exception e){
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
			return false;
		}
		/// <summary>
		/// 垃圾回收
		/// </summary>
		/// <param name="go">Go.</param>
		public void gcGameObject(GameObject go){
			try{
				if(go == null){
					return ;
				}
				SaveData saveData = GameObjectUtil.getSaveDataComponent(go);
				if(saveData == null){
					return ;
				}
				if(saveData.fromGamePool == false){
					return ;
				}
				resetColor(go);
				saveData.lastGCTime = getTimer();
				saveData.data.clear();
				saveData.roleGo = null;
				saveData.depthList = null;
				saveData.gc = "Y";
				XffectPlayer[] xffectPlayers = saveData.xffectPlayer;
				if(xffectPlayers != null){
					for(int i = 0; i < xffectPlayers.Length; i++){
						xffectPlayers[i].close();
					}
				}
				// libraryName holds the resolved path that createNewGameObject stored, so the
				// overload normally skips the library lookup.
				gcGameObject(saveData.libraryName,go);
			}catch(Exception e){
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}
		/// <summary>
		/// 垃圾回收
		/// </summary>
		/// <param name="resourcePath">Resource path.</param>
		/// <param name="go">Go.</param>
		public void gcGameObject(string resourcePath,GameObject go){
			try{
				// An empty path returns here. The later fallback to libraryName applies only when
				// chgSpace turns a non-empty path into an empty one.
				if(resourcePath == string.Empty || go == null){
					Debug.Log("resourcePath is null");
					return ;
				}
				resourcePath = StringUtil.chgSpace(resourcePath);
				SaveData saveData = GameObjectUtil.getSaveDataComponent(go);
				if(saveData == null){
					return ;
				}
				if(saveData.fromGamePool == false){
					return ;
				}
				
				if(resourcePath == string.Empty){
					resourcePath = saveData.libraryName;
				}
				//是否为路径,如果不是则直接是libraryName,需要获取path
				if(resourcePath.IndexOf("/") < 0){
					resourcePath = getLibraryPath(resourcePath);
				}
				List<GameObject> list = (List<GameObject>)_poolMap.get(resourcePath);
				if(list ==null){
					list = new List<GameObject>();
					_poolMap.put(resourcePath,list);
				}
				// A second return of the same object is ignored, so no instance appears twice on
				// an idle list.
				if(list.Contains(go)){
					return ;
				}
				go.transform.parent = _pooGO.transform;
				// Restores the world rotation and local scale captured at instantiation, undoing
				// any changes made while the object was in use.
				go.transform.rotation = Quaternion.Euler(saveData.rotation);
				go.transform.localScale = saveData.scale;
				GameObjectUtil.clearSaveDataComponent(go);
				GameObjectUtil.hide(go);				
				list.Add(go);
			}catch(Exception e){
				Debug.Log("Error:"+resourcePath+" " + e.Message + "\n" + e.StackTrace);
			}
		}
		/// <summary>
		/// 创建新的游戏对象
		/// </summary>
		/// <param name="resourcePath">Resource path.</param>
		private GameObject createNewGameObject(string resourcePath){
			XffectPlayer[] xffectPlayers=null;
			MeshRenderer meshRenderer = null;
			try{
				GameObject prefab = (GameObject)_resMap.get(resourcePath);
				if(prefab == null){
					prefab = Resources.Load(resourcePath,typeof(GameObject)) as GameObject;
					_resMap.put (resourcePath,prefab);
				}
				GameObject go = GameObject.Instantiate(prefab) as GameObject;
				meshRenderer = go.GetComponent<MeshRenderer>();
				if(meshRenderer != null){
					// Only a MeshRenderer on the root object is changed; renderers on children
					// keep their shadow settings.
					meshRenderer.receiveShadows = false;
					meshRenderer.castShadows = false;
				}
				SceneGameObjectData sgData = go.GetComponent<SceneGameObjectData>();
				if(sgData != null){
					GameObject.Destroy(sgData);
				}
				SaveData saveData = GameObjectUtil.getSaveDataComponent(go);
				// Stores the resolved path rather than the library name, so a returned object goes
				// back to the same list it came from.
				saveData.libraryName = resourcePath;
				saveData.rotation = go.transform.rotation.eulerAngles;
				Vector3 sc = go.transform.localScale;
				saveData.scale = new Vector3(sc.x,sc.y,sc.z);
				saveColor(go);
				xffectPlayers = GameObjectUtil.getXffectPlayers(go);
				saveData.xffectPlayer = xffectPlayers;
				return go;
			}catch(Exception e){
				Debug.Log(e.Message + "\n" + e.StackTrace);
				return null;
			}
		}
		/// <summary>
		/// 获取图片
		/// </summary>
		/// <returns>The texture.</returns>
		/// <param name="resource">Resource.</param>
		public Texture2D getTexture(string resource){
			string path=null;
			TexturePoolBean bean;
			try{
				if(resource.IndexOf("/") < 0){
					path = getLibraryPath(resource);
				}else{
					path = resource;
				}
				//尝试再次获取路径
				if(path == string.Empty || path == null){
					Debug.Log(path  + " is null, resource:" + resource);
					return null;
				}
				List<TexturePoolBean> list = (List<TexturePoolBean>)_poolTexMap.get(path);
				if(list == null){
					list = new List<TexturePoolBean>();
					_poolTexMap.put(path,list);
				}
				// Reuses the first idle bean together with its already loaded texture.
				if(list.Count > 0){
					bean = list[0];
					list.Remove(bean);
				}else{
					Texture2D texture = Resources.Load(path,typeof(Texture2D)) as Texture2D;
					if(texture == null){
						Debug.Log("texture is null, path:"+path);
						return null;
					}
					// If this texture already has a bean because another holder received it
					// earlier, that bean is shared and its count grows.
					bean = (TexturePoolBean)_textureMap.get(texture);
					if(bean == null){
						bean = new TexturePoolBean();
						bean.resourcePath = path;
						bean.texture = texture;
						_textureMap.put(bean.texture,bean);
					}
				}
				bean.refCount++;
			}catch(Exception e){
				Debug.Log(e.Message + "\n" + e.StackTrace);
				return null;
			}
			return bean.texture;
		}
		/// <summary>
		/// texture垃圾回收
		/// </summary>
		/// <param name="texture">Texture.</param>
		public void gcTexture(Texture texture){
			try{
				if(texture == null){
					return ;
				}
				TexturePoolBean bean = (TexturePoolBean)_textureMap.get(texture);
				if(bean == null){
					return ;
				}
				string path;
				string tempPath = StringUtil.chgSpace(bean.resourcePath);
				//是否为路径,如果不是则直接是libraryName,需要获取path
				if(tempPath.IndexOf("/") < 0){
					path = getLibraryPath(tempPath);
				}else{
					path = tempPath;
				}
				if(path == null || path == string.Empty){
					return ;
				}
				List<TexturePoolBean> list = (List<TexturePoolBean>)_poolTexMap.get(path);
				if(list ==null){
					list = new List<TexturePoolBean>();
					_poolTexMap.put(path,list);
				}
				// A bean that is already idle is not decremented again.
				if(list.Contains(bean)){
					return ;
				}
				bean.refCount--;
				if(bean.refCount > 0){
					return ;
				}
				bean.lastGCTime = getTimer();
				list.Add(bean);
			}catch(Exception e){
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}
		/// <summary>
		/// 解析配置文件
		/// </summary>
		public void parseLibraryXML(){
			try{
				String name;
				String path;
				// Concatenation turns the loaded asset into a string through ToString. A failed
				// load gives an empty string, which LoadXml rejects and the catch logs.
				String contents = string.Empty + Resources.Load("config/scene/library");
	        	XmlDocument document = new XmlDocument();
				// With no resolver set, the document loader fetches no external resources.
				document.XmlResolver = null;
			    document.LoadXml(contents);
			    XmlNodeList list = document.DocumentElement.ChildNodes;
			    foreach(XmlNode childNode in list){
			    	if(!(childNode is XmlElement)){
			    		continue;
			    	}
			    	name = StringUtil.chgSpace (childNode.Attributes["name"].Value);
					path = StringUtil.chgSpace(childNode.Attributes["path"].Value);
					_libraryMap.put(name,path);
			    }
			}catch(Exception e){
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}
		/// <summary>
		/// 通过设定名称获取文件完整地址
		/// </summary>
		/// <returns>The library path.</returns>
		/// <param name="libraryName">Library name.</param>
		public String getLibraryPath(string libraryName) {
			// If the lookup yields null, concatenation returns an empty string, which callers
			// treat as an unresolved name.
			string path = string.Empty + _libraryMap.get(libraryName);
			return path;
		}
	}
	/// <summary>
	/// Holds one pooled texture. It is shared between the texture map and the idle lists, and
	/// refCount counts getTexture calls not yet matched by gcTexture.
	/// </summary>
	public class TexturePoolBean{
		/// <summary>
		/// 缓存图片
		/// </summary>
		public Texture2D texture;
		/// <summary>
		/// 上次垃圾回收时间
		/// </summary>
		public float lastGCTime = 0;
		/// <summary>
		/// 当前使用者数量
		/// </summary>
		public int refCount = 0;
		/// <summary>
		/// 地址
		/// </summary>
		public string resourcePath = string.Empty;
	}

}
