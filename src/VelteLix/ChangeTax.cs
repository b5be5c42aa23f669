/*
 * Handles a tax-change reply. The server message, if non-empty, is shown whether or not the change
 * succeeded. Only a success flag of "Y" copies the new tax, happiness and happiness info into the
 * main role.
 */
namespace VelteLix
{
	using System;
	using UnityEngine;
	
	public class ChangeTax : ServerOrderProcess
	{
		public ChangeTax()
		{
		}
		
		public override bool execute (OrderBeanInterface orderBean)
		{
			try
			{
				WaitingModule.instance.hide();
				ChangeTaxRecvBean bean = orderBean as ChangeTaxRecvBean;
				if(bean.msg != string.Empty)
				{
					PushMessageModule.instance.alert(bean.msg);
				}
				
				if(bean.success != "Y")
				{
					return false;
				}
				
				GameData.mainRole.tax = bean.tax;
				GameData.mainRole.happy = bean.happy;
				GameData.mainRole.happyInfo = bean.happyInfo;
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
