namespace VelteLix
{
	using System;
	using UnityEngine;

	// The duel's state from the server (pvp_status), handed to PVPModule by its kind: a fight
	// asked for, the other's yes (the countdown to the fight) or no, and who won. A refused order
	// ends the duel as a refused request does.
	public class PVPStatus : ServerOrderProcess
	{
		public PVPStatus()
		{
		}

		public override bool execute (OrderBeanInterface orderBean)
		{
			try
			{
				PVPStatusRecvBean bean = orderBean as PVPStatusRecvBean;
				if(bean.msg != string.Empty)
				{
					PushMessageModule.instance.alert(bean.msg);
				}

				if(bean.success != "Y")
				{
					PVPModule.instance.reqOtherFightFailed();
					return false;
				}

				if(bean.kind == PVPModule.SEND_REQ_FIGHT)
				{
					PVPModule.instance.otherRequestFight(bean);
				}
				else if(bean.kind == PVPModule.SEND_OTHER_RES_FIGHT_Y)
				{
					PVPModule.instance.startFightCountDownBegin(bean);
				}
				else if(bean.kind == PVPModule.SEND_OTHER_RES_FIGHT_N)
				{
					PVPModule.instance.reqOtherFightFailed();
				}
				else if(bean.kind == PVPModule.SEND_WHO_WIN)
				{
					PVPModule.instance.serverRetWhoWin(bean.uid);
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
