/*
 * Keeps a registry of the objects placed in the current named scene, loads and unloads that scene,
 * and holds its stand points and power crystal roles. enter loads the level, and a delayed
 * BatchManager task then runs loadSceneDelay, which dispatches LOAD_SCENE_COMPLETE. addGo,
 * containsGo, findLibraryGo and removeGo work only on entries under the current name in _sceneMap,
 * so they do nothing while that name is empty. freeCurrentScene destroys the current scene's
 * objects, clears the registry and the name, and loads the level named "Null".
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace VelteLix
{
	public class SceneManager : EventDispatcher
	{
		/// <summary>
		/// Reused for every dispatch: its type is overwritten and keys are put into the same data
		/// object each time.
		/// </summary>
		private Events _event;
		/// <summary>
		/// Maps a scene name to a HashMap whose "gamelist" holds an ArrayList of entry HashMaps
		/// with "gameobject", "name" and "libraryName" keys, as built by addGo.
		/// </summary>
		private HashMap _sceneMap;
		private GameObject _sceneRootGameObject;
		/// <summary>
		/// Null or empty means no scene is set; freeCurrentScene sets it to empty.
		/// </summary>
		private string _sceneName = "CommonScene";

		private List<StandPositionBean> _standList = new List<StandPositionBean>();

		//能量晶体
		private List<Role> _powerCrystal = new List<Role>();

		public SceneManager()
		{
			init();
		}

		private static SceneManager _instance = null;
		public static SceneManager instance
		{
			get{
				if(_instance == null)
				{
					_instance = new SceneManager();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Reuses an existing "Scene" root or creates one, and keeps it across level loads with
		/// DontDestroyOnLoad.
		/// </summary>
		private void init()
		{
			_event = new Events();
			_sceneMap = new HashMap();
			_sceneRootGameObject =  GameObject.Find("Scene");
			if(_sceneRootGameObject == null)
			{
				_sceneRootGameObject = new GameObject();
				_sceneRootGameObject.name = "Scene";
			}

			GameObject.DontDestroyOnLoad(_sceneRootGameObject);
		}

		public void enter(string sceneName)
		{
			try
			{
				// Set before loading so that both the error event and loadSceneDelay report the
				// requested name.
				_sceneName = sceneName;

				SceneTools.LoadLevel(sceneName);
				BatchManager.instance.addTask(null,new Dispatcher.Method(loadSceneDelay), 0.1f);
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);

				_event.type = Events.ERROR;
				_event.data.put("scene_name", _sceneName);
				this.dispatch(_event);
			}
		}

		/// <summary>
		/// Reads _sceneName when it runs, so a newer enter call made before the task fires changes
		/// the name used for the walkable data and for the event.
		/// </summary>
		public void loadSceneDelay(Events evt)
		{
			Debug.Log ("Load scene : " + _sceneName + " complete!");
			AStarManager.instance.loadSceneWalkable(_sceneName);
			_event.type = Events.LOAD_SCENE_COMPLETE;
			_event.data.put("scene_name", _sceneName);
			this.dispatch (_event);
		}

		public GameObject getCurrentSceneGO()
		{
			return _sceneRootGameObject;
		}

		public void freeCurrentScene()
		{
			try
			{
				// With no scene set it returns at once and leaves the stand list untouched.
				if(_sceneName == null || _sceneName == string.Empty)
				{
					return;
				}

				if(_standList != null)
				{
					_standList.Clear();
				}

				if(_sceneMap != null)
				{
					HashMap temp = _sceneMap.get(_sceneName) as HashMap;
					if(temp != null)
					{
						ArrayList gameList = (ArrayList)temp.get("gamelist");
						if(gameList != null)
						{
							HashMap gameListMap;
							GameObject gameObject;
							for(int i = 0;i < gameList.Count;++ i)
							{
								gameListMap = (HashMap)gameList[i];
								if(gameListMap == null)
								{
									continue;
								}

								gameObject = (GameObject)gameListMap.get("gameobject");
								if(gameObject == null)
								{
									continue;
								}
								GameObject.Destroy(gameObject);
							}
						}
					}
					// Clears every scene's entries, although only the current scene's objects were
					// destroyed above.
					_sceneMap.clear();
				}
				_sceneName = string.Empty;

				SceneTools.LoadLevel("Null");
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}

		/// <summary>
		/// Returns the non-null objects of the current scene whose libraryName equals libName, in
		/// insertion order. The list is empty, never null, when nothing matches or when an
		/// exception is caught.
		/// </summary>
		public List<GameObject> findLibraryGo(string libName)
		{
			List<GameObject> list = null;
			HashMap sceneHashMap = null;
			ArrayList gameList = null;
			HashMap gameListMap = null;
			GameObject gameObject = null;
			try
			{
				string sceneName = _sceneName;
				list = new List<GameObject>();
				if(_sceneName == null || _sceneName == string.Empty)
				{
					return list;
				}

				sceneHashMap = _sceneMap.get(_sceneName) as HashMap;
				if(sceneHashMap == null)
				{
					return list;
				}

				gameList = (ArrayList)sceneHashMap.get("gamelist");
				if(gameList == null)
				{
					return list;
				}

				int count = gameList.Count;				
				for(int i = 0;i < count;++ i)
				{
					gameListMap = gameList[i] as HashMap;
					if(gameListMap == null)
					{
						Debug.Log("gameListMap is null, sceneName:" + sceneName);
						continue;
					}
					
					// Adding string.Empty turns a missing value into an empty string rather than
					// null.
					string libraryName = string.Empty + gameListMap.get("libraryName");
					gameObject = gameListMap.get("gameobject") as GameObject;
					// Entries cleared by removeGo keep their slot with a null object, and are
					// skipped here.
					if(gameObject == null)
					{
						continue;
					}

					if(libraryName == libName)
					{
						list.Add(gameObject);
					}
				}
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
			
			return list;

		}

		/// <summary>
		/// Matches by reference and keeps scanning after a match. Each matching entry keeps its
		/// slot but has its object set to null, and the object goes back to GamePool.
		/// </summary>
		public void removeGo(GameObject findGo)
		{
			HashMap sceneHashMap = null;
			ArrayList gameList = null;
			HashMap gameListMap = null;
			GameObject gameObject = null;
			try
			{
				string sceneName = _sceneName;
				if(_sceneName == null || _sceneName == string.Empty)
				{
					return;
				}
				
				sceneHashMap = _sceneMap.get(_sceneName) as HashMap;
				if(sceneHashMap == null)
				{
					return;
				}
				
				gameList = (ArrayList)sceneHashMap.get("gamelist");
				if(gameList == null)
				{
					return;
				}
				
				int count = gameList.Count;				
				for(int i = 0;i < count;++ i)
				{
					gameListMap = gameList[i] as HashMap;
					if(gameListMap == null)
					{
						Debug.Log("gameListMap is null, sceneName:" + sceneName);
						continue;
					}
					
					gameObject = gameListMap.get("gameobject") as GameObject;
					if(gameObject == findGo)
					{
						gameListMap.put("gameobject", null);
						GamePool.instance.gcGameObject(gameObject);
					}
				}
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}

		//加入站立点
		public void addStandPoint(Transform parentHidden, Vector3 parentPos, float parentH, Vector3 standPos, bool isHiddenPoint)
		{
			// Appends without checking for duplicates.
			StandPositionBean standPositionBean = new StandPositionBean();
			standPositionBean.parentHidden = parentHidden;
			standPositionBean.parentPos = parentPos;
			standPositionBean.parentH = parentH;
			standPositionBean.pos = standPos;
			standPositionBean.isHiddenPoint = isHiddenPoint;
			_standList.Add (standPositionBean);
		}

		public List<StandPositionBean> standList
		{get{return _standList;}}

		/// <summary>
		/// 加入能量晶体
		/// </summary>
		/// <param name="go">Go.</param>
		public void addPowerCrystal(GameObject go)
		{
			if(go == null)
			{
				return;
			}

			// The crystal's HP comes from its role XML entry; without that entry nothing is
			// created.
			RoleXMLBean xmlBean = (RoleXMLBean)GameData.roleXMLMap.get (GameConstants.powerCrystalLibrary);
			if(xmlBean == null)
			{
				Debug.Log("no find xml : " + GameConstants.powerCrystalLibrary);
				return ;
			}

			// Wraps the existing object as a defence-group followSoldier role with no gun and full
			// HP, then shows and starts it before adding it to the city army.
			Role role = new Role(GameConstants.powerCrystalLibrary, null, go, false);
			role.groupName = GameConstants.defence;
			role.subGroupName = GameConstants.followSoldier;
			role.gunGoodsID = string.Empty;
			role.maxHP = xmlBean.hp;
			role.setHP(null,null,role.maxHP);
			role.sprite.show();
			role.start();

			CitySceneManager.instance.addArmy(role);

			_powerCrystal.Add(role);

			Debug.Log("add powercrystal : " + go.name);
		}

		/// <summary>
		/// 移除能量晶体
		/// </summary>
		/// <param name="go">Go.</param>
		public void removePowerCrystal(GameObject go)
		{
			if(go == null)
			{
				return;
			}

			// Stops at the first role whose sprite wraps go; the break also keeps the loop from
			// running on after Remove has changed the list. The log below runs even when nothing
			// matched.
			for(int i = 0;i < _powerCrystal.Count;++ i)
			{
				Role role = _powerCrystal[i];
				if(role == null || role.sprite == null)
				{
					continue;
				}
			
				if(role.sprite.unityGO == go)
				{
					CitySceneManager.instance.removeArmy(role);
					_powerCrystal.Remove(role);
					role.free();
					break;
				}
			}

			Debug.Log("remove powercrystal : " + go.name);
		}

		public List<Role> powerCrystalList
		{get{return  _powerCrystal;}}

		/// <summary>
		/// Creates the scene's HashMap and gamelist on first use, then appends an entry with "name"
		/// and "libraryName" both set to go.name. The same object added twice gets two entries.
		/// </summary>
		public void addGo(GameObject go)
		{
			HashMap sceneHashMap = null;
			ArrayList gameList = null;
			HashMap gameListMap = null;
			try
			{
				if(_sceneName == null || _sceneName == string.Empty)
				{
					return;
				}
				
				if(go == null)
				{
					return;
				}

				sceneHashMap = _sceneMap.get(_sceneName) as HashMap;
				if(sceneHashMap == null)
				{
					sceneHashMap = new HashMap();
					_sceneMap.put(_sceneName, sceneHashMap);
				}
				
				gameList = (ArrayList)sceneHashMap.get("gamelist");
				if(gameList == null)
				{
					gameList = new ArrayList();
					sceneHashMap.put("gamelist", gameList);
				}
				
				gameListMap = new HashMap();
				gameListMap.put("gameobject", go);
				gameListMap.put("name", go.name);
				gameListMap.put("libraryName", go.name);
				gameList.Add(gameListMap);

				// An existing SaveData is left as it is. A new one gets position zero and the
				// object's current local scale and rotation angles.
				SaveData saveData = go.GetComponent<SaveData>();
				if(saveData == null)
				{
					saveData = go.AddComponent<SaveData>();
					saveData.libraryName = go.name;
					saveData.name = go.name;
					saveData.position = Vector3.zero;
					saveData.scale = go.transform.localScale;
					saveData.rotation = go.transform.rotation.eulerAngles;
				}
				
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}

		/// <summary>
		/// Matches go by reference against the current scene's entries. Also returns false when no
		/// scene or entries exist, or when an exception is caught.
		/// </summary>
		public bool containsGo(GameObject findGo)
		{
			HashMap sceneHashMap = null;
			ArrayList gameList = null;
			HashMap gameListMap = null;
			try
			{
				if(findGo == null)
				{
					Debug.Log("findGo is null");
					return false;
				}
				if(_sceneName == null || _sceneName == string.Empty)
				{
					Debug.Log("sceneName is null");
					return false;
				}
				
				sceneHashMap = _sceneMap.get(_sceneName) as HashMap;
				if(sceneHashMap == null)
				{
					return false;
				}
				
				gameList = (ArrayList)sceneHashMap.get("gamelist");
				if(gameList == null)
				{
					return false;
				}

				int count = gameList.Count;
				GameObject go;
				for(int i = 0;i < count;++ i)
				{
					gameListMap = gameList[i] as HashMap;
					if(gameListMap == null)
					{
						Debug.Log("gameListMap is null, sceneName:" + _sceneName);
						continue;
					}
				
					go = gameListMap.get("gameobject") as GameObject;
					if(go == findGo)
					{
						return true;
					}
				}
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
			
			return false;
		}

		public string sceneName
		{
			get{
				return _sceneName;
			}
		}
	}
}
