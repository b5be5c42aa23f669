/*
 * Copies the troop lists from a fight result into the main role, keeping the current list wherever
 * the reply's list is null. Any exception is logged and the method returns false.
 */
namespace VelteLix
{
	using System;
	using UnityEngine;
	
	public class FightResultAction : ServerOrderProcess
	{
		public FightResultAction()
		{
		}
		
		public override bool execute (OrderBeanInterface orderBean)
		{
			try
			{
				FightResultRecvBean bean = orderBean as FightResultRecvBean;
				
				if(bean.shiBingList != null)
				{
					GameData.mainRole.shiBingList = bean.shiBingList;
				}
				
				if(bean.defenceShiBingList != null)
				{
					GameData.mainRole.defenceShiBingList = bean.defenceShiBingList;
				}
				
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
