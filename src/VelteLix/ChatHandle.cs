/*
 * Turns an incoming chat reply into a chat line. A result of "buyLaBa" shows an alert instead.
 * Otherwise channel 1 maps to personal chat and any other value to world chat, with the main role
 * as receiver, and ChatModule.addServerMessage records the line. Exceptions are only logged, and
 * true is still returned.
 */
namespace VelteLix
{
	using System;
	using UnityEngine;
	
	public class ChatHandle : ServerOrderProcess
	{
		public ChatHandle()
		{
		}
		
		public override bool execute (OrderBeanInterface orderBean)
		{
			try
			{
				base.execute (orderBean);
				ChatRecvBean bean = orderBean as ChatRecvBean;
				if(bean.result == "buyLaBa")
				{
					AlertModule.instance.alert("请购买喇叭");
					return false;
				}
				
				string kind = bean.chanel == 1 ? ChatModule.PersonalChat : ChatModule.WorldChat;
				string fromUid = bean.uid;
				string fromName = bean.userName;
				string toUid = GameData.mainRole.uid;
				string toName = GameData.mainRole.screenName;
				string msg = bean.msg;
				
				ChatModule.instance.addServerMessage(kind, fromUid, fromName, toUid, toName, msg);
			}
			catch(Exception e)
			{
				Debug.Log(e.StackTrace.ToString());
			}
			return true;
		}
	}
}
