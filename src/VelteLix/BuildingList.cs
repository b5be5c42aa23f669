/*
 * Applies a building-list reply. The scene and road string lists are converted to arrays and
 * passed to CityModule with the owner's uid, role kind, name and level, and then the level-up info
 * is set. When the uid is the main role's, the buildings and any non-null troop lists are also
 * stored in GameData.mainRole.
 */
namespace VelteLix
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class BuildingList : ServerOrderProcess
	{
		public BuildingList()
		{
		}
		
		public override bool execute (OrderBeanInterface orderBean)
		{
			try
			{
				WaitingModule.instance.hide();
				BuildingListRecvBean bean = orderBean as BuildingListRecvBean;
				
				List<string[]> sceneList = null;
				List<string[]> roadList = null;
				// A reply without a scene list is rejected before anything is changed; the road
				// list is not checked here.
				if(bean.sceneList == null)
				{
					return false;
				}
				sceneList = StringUtil.listStringTolistArray(bean.sceneList);
				roadList = StringUtil.listStringTolistArray(bean.roadList);
				
				if(bean.uid == GameData.mainRole.uid)
				{
					GameData.mainRole.buildingList = StringUtil.listStringTolistArray(bean.sceneList);
			
					if(bean.shiBingList != null)
					{
						GameData.mainRole.shiBingList = bean.shiBingList;
					}
					
					if(bean.defenceShiBingList != null)
					{
						GameData.mainRole.defenceShiBingList = bean.defenceShiBingList;
					}
					
					CityModule.instance.setServerBuildingList(bean.uid, bean.roleKind, bean.screenName, bean.level, sceneList, roadList);
				}
				else
				{
					CityModule.instance.setServerBuildingList(bean.uid, bean.roleKind, bean.screenName, bean.level, sceneList, roadList);
				}
				
				CityModule.instance.setLevelUpInfo(bean.levelUpMapID, bean.levelUpTime);
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
				return false;
			}
			return true;
		}
	}
}
