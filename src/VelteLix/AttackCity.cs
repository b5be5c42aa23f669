/*
 * Handles the server's reply to an attack order. A reply with success "N" shows its message, if
 * any, and stops. Otherwise the reply is kept, missing troop lists are filled in and the loading
 * screen opens. When loading ends, fightLoadComplete hides the world map and city, reopens the
 * city in the fight scene and schedules delayOpen with a delay of 1.0. delayOpen builds the target
 * city from the reply's scene and road lists, starts the fight with the defender troops and closes
 * the loading screen.
 */
namespace VelteLix
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class AttackCity : ServerOrderProcess
	{
		private AttackCityRecvBean _recvBean;
		public AttackCity()
		{
		}
		
		public override bool execute (OrderBeanInterface orderBean)
		{
			try
			{
				WaitingModule.instance.hide();
				AttackCityRecvBean bean = orderBean as AttackCityRecvBean;
				if(bean.success == "N")
				{
					if(bean.msg != string.Empty)
					{
						PushMessageModule.instance.alert(bean.msg);
					}
					return false;
				}
				
				// Kept in a field because the two later callbacks read it; another reply arriving
				// before delayOpen runs replaces it.
				_recvBean = bean;
				// Null troop lists become empty lists, so later readers of _recvBean, such as
				// startFight with the defence list, get a list.
				if(_recvBean.defenceShiBingList == null)
				{
					_recvBean.defenceShiBingList = new List<ShiBingBean>();
				}
				if(_recvBean.shiBingList == null)
				{
					_recvBean.shiBingList = new List<ShiBingBean>();
				}

				LoadingModule.instance.open(null, fightLoadComplete);
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
				return false;
			}
			return true;
		}
		
		private void fightLoadComplete(Events evt)
		{
			try
			{
				if(WorldMapModule.instance.isShow)
				{
					WorldMapModule.instance.hide();
				}
				CityModule.instance.hide();
				CityModule.instance.show(false, GameConstants.cityFightSceneName);
				BatchManager.instance.addTask(null, delayOpen, 1.0f);
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}
		
		private void delayOpen(Events evt)
		{
			
			CityModule.instance.setServerBuildingList(_recvBean.uid, _recvBean.roleKind, _recvBean.screenName, _recvBean.level, StringUtil.listStringTolistArray(_recvBean.sceneList), StringUtil.listStringTolistArray(_recvBean.roadList));
			CityModule.instance.startFight(_recvBean.uid, _recvBean.roleKind, _recvBean.screenName, _recvBean.defenceShiBingList, _recvBean.fightID);
			LoadingModule.instance.close();

		}
	}
}
