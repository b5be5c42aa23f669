/*
 * Runs per-building AI scripts and handles taps on city NPCs. addBuildingGo registers a building:
 * it looks up an AI class by building kind, creates it through ClassUtil and stores it in the
 * building's SaveData under AIScript. A repeating timer then starts each AI once it can start and
 * updates it on later ticks, until removeBuildingGo frees it. getBuildingBean lazily creates and
 * caches a per-building bean in the same SaveData map. touchClick shows a chat alert for clicked
 * defence roles whose library name begins with R_. The manager is a lazily created singleton whose
 * init wires up the timer and the touch listener.
 */
namespace VelteLix
{
	using System.Collections.Generic;
	using UnityEngine;
	
	public class BuildingAIManager : EventDispatcher
	{
		private List<SaveData> _buildingList;
		private Timer _timer;
		private HashMap _aiClassMap;
		private HashMap _libNameToBeanNameMap;
		
		public BuildingAIManager()
		{
			init();
		}
		
		private static BuildingAIManager _instance = null;

		public static BuildingAIManager instance
		{
			get
			{
				if(_instance == null) _instance = new BuildingAIManager();
				return _instance;
			}
		}
		
		private void init()
		{
			// Maps building kind to bean class name; SongShu1 and SongShu2 share one bean.
			_libNameToBeanNameMap = new HashMap();
			_libNameToBeanNameMap.put("SongShu1","FaMuChangTreeBean");
			_libNameToBeanNameMap.put("SongShu2","FaMuChangTreeBean");
			_libNameToBeanNameMap.put("XiaoMaiNongChang","XiaoMaiNongChangBean");
			_libNameToBeanNameMap.put("YeLianChang","YeLianChangBean");
			_libNameToBeanNameMap.put("YeLianChangJianSheDian","YeLianChangJianSheDianBean");
			
			// Maps building kind to AI class name. Kinds missing from this map get no AI in
			// addBuildingGo.
			_aiClassMap = new HashMap();
			
			_aiClassMap.put("FaMuChang","FaMuChangAI");
			_aiClassMap.put("MinJu","MinFangAI");
			_aiClassMap.put("FengChe","FengCheAI");
			_aiClassMap.put("MianBaoFang","MianBaoFangAI");
			_aiClassMap.put("XiaoMaiNongChang","XiaoMaiNongChangAI");
			_aiClassMap.put("YeLianChang","YeLianChangAI");
			_aiClassMap.put("ShangDian","ShangDianAI");
			
			
			
			
			
			_timer = new Timer(1000);
			
			_timer.addEventListener(Events.TIMER,timerHandler);
			
			_timer.start();
			
			_buildingList = new List<SaveData>();
			
			TouchControl.instance.addEventListener(Events.TOUCH_CLICK,touchClick);
			
			
		}
		
		public string getBuildngClassBeanName(string kindName)
		{
			return StringUtil.chgSpace((string)_libNameToBeanNameMap.@get(kindName));
		}
		
		
		private void touchClick(Events evt)
		{
			
			if(evt == null || evt.data == null)
			{
				return;
			}
			
			// A click only counts in the main role's own city scene, outside an attack, outside
			// editor mode, and while the city module is shown.
			if(CitySceneManager.instance.currentSceneUid != GameData.mainRole.uid ||
				CitySceneManager.instance.isAttackCity() || CityModule.instance.isEditorModule ||
				!CityModule.instance.isShow)
			{
				return;
			}
			
			GameObject bGO = (GameObject)evt.data.@get("go");
			if(bGO == null)
			{
				return;
			}
			
			SaveData saveData = bGO.GetComponent<SaveData>();
			if(saveData == null)
			{
				return;
			}
			
			
			Role role = (Role)saveData.data.@get("role");
			
			if(role == null || role.groupName != GameConstants.defence || role.subGroupName == GameConstants.shiBing)
			{
				return;
			}
			
			// If checkNPCClick handles the role, no chat alert is shown.
			if(CityModule.instance.checkNPCClick(role))
			{
				return;
			}
			
			string lib = role.libraryName;
			
			if(lib.IndexOf("R_") !=0)
			{
				return;
			}
			
			string msg = GameUtil.getChatCloudMessage(lib);
			
			// The city view moves to hideLayer while the alert is open. alertEvent moves it back
			// to uiLayer and removes its own listener.
			GameObjectUtil.changeLayer(CityModule.instance.view.gameObject,GameConstants.hideLayer);
			if(msg == "")
			{
				msg = "你好,敬爱的镇长.";
			}
			AlertMovieChatModule.instance.alert(msg,role);
			AlertMovieChatModule.instance.addEventListener(Events.ALERT_EVENT,alertEvent);
		}
		
		private void alertEvent(Events evt)
		{
			AlertMovieChatModule.instance.removeEventListener(Events.ALERT_EVENT,alertEvent);
			GameObjectUtil.changeLayer(CityModule.instance.view.gameObject,GameConstants.uiLayer);
		}
		
		private void timerHandler(Events evt)
		{
			SceneBuildingBean bean;
			
			AiInterface ai;
			
			for(int i = 0; i<_buildingList.Count;i++)
			{
				SaveData saveData = _buildingList[i];
				// Entries whose SaveData or data has gone are dropped. The i-- keeps the loop from
				// skipping the element that shifts into this slot.
				if(saveData == null || saveData.data == null)
				{
					_buildingList.RemoveAt(i);
					i--;
					continue;
				}
				
				
				bean = (SceneBuildingBean)saveData.data.@get("SceneBuildingBean");
				
				// Buildings whose bean mapID contains C are left without AI ticks.
				if(bean != null &&  bean.mapID.IndexOf("C")>=0)
				{
					continue;
				}
				
				ai = (AiInterface)saveData.data.@get("AIScript"); 
				
				if(ai == null)
				{
					continue;
				}
				
				// An AI starts on the first tick where canStart is true and is updated on every
				// tick after that.
				if(!ai.isStart)
				{
					if(ai.canStart)
					{
						ai.start();
					}
				}else
				{
					ai.update();
				}
					
				
				
			}
			
		}
		
		public void addBuildingGo(GameObject buildingGo)
		{
			if(buildingGo == null)
			{
				return;
			}
			
			SaveData saveData = buildingGo.GetComponent<SaveData>();
			if(saveData == null)
			{
				return;
			}
			
			
			// A building that is already in the list is not registered twice.
			if(_buildingList.IndexOf(saveData) != -1)
			{
				return;
			}
			
			string kindName = GameUtil.getBuildingKindName(saveData.libraryName);
			
			string classPath = StringUtil.chgSpace((string)_aiClassMap.@get(kindName));
			
			if(classPath == "")
			{
				return;
			}
			
			AiInterface ai = (AiInterface)ClassUtil.getClass(classPath); 
			if(ai == null)
			{
				return;
			}
			
			// The AI is tied to the building GameObject and kept in its SaveData, so
			// removeBuildingGo can find and free it.
			ai.setBuildingGo(buildingGo);
			
			
			saveData.data.put("AIScript",ai);
			
			_buildingList.Add(saveData);
		}
		
		public void removeBuildingGo(GameObject buildlingGo)
		{
			if(buildlingGo == null)
			{
				Debug.Log("buildlingGo is null");
				return;
			}
			
			SaveData saveData = buildlingGo.GetComponent<SaveData>();
			if(saveData == null)
			{
				Debug.Log("saveData is null, name:"+buildlingGo.name);
				return;
			}
			
			// Frees the AI and clears the AIScript key before dropping the entry, so a later
			// addBuildingGo creates a fresh one.
			AiInterface ai = (AiInterface)saveData.data.@get("AIScript"); 
			if(ai != null)
			{
				saveData.data.@remove("AIScript");
				ai.free();
				ai = null;
			}
			
			_buildingList.Remove(saveData);
		}
		
		/**
		 * 获取建筑Bean
		 */		
		public AIBuildingBean getBuildingBean(GameObject go)
		{
			if(go == null)
			{
				return null;
			}
			
			SaveData saveData = null;
			
			saveData = go.GetComponent<SaveData>();
			
			
			if(saveData == null)
			{
				Debug.Log("saveData is null");
				
				return null;
			}
			
			string kindName = GameUtil.getBuildingKindName(saveData.libraryName);
			
			string beanName = StringUtil.chgSpace(instance.getBuildngClassBeanName(kindName));
			
			if(beanName == "")
			{
				return null;
			}
			
			// The bean is cached in SaveData under its class name, so repeated calls for one
			// building return the same instance.
			AIBuildingBean bean = (AIBuildingBean)saveData.data.@get(beanName);
			if(bean == null)
			{
				bean = (AIBuildingBean)ClassUtil.getClass(beanName);
				bean.go = go;
				bean.saveData = saveData;
				saveData.data.put(beanName,bean);
			}
			
			return bean;
		}
		
		public void parserStatusData(GameObject go,string data)
		{
			AIBuildingBean ab = getBuildingBean(go);
			
			if(ab == null)
			{
				return;
			}
			
			ab.parserStatusData(data);
		}
		
		
		
		
	}
}
