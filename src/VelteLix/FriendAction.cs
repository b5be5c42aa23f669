/*
 * Handles the server's answer to a friend action. Any message left non-empty after
 * StringUtil.chgSpace is shown as an alert, and the method returns false unless success is "Y". On
 * success, the main role's pending friend-request count is adjusted by act_kind, CityModule gets
 * the new count, and FriendModule is refreshed. Exceptions are logged and reported as false.
 */
using System;
using UnityEngine;
using Dispatcher = VelteLix.Dispatcher;
using Events = VelteLix.Events;

namespace VelteLix
{
	public class FriendAction :ServerOrderProcess 
	{
		
		public FriendAction ()
		{
		}
		
		public override bool execute (OrderBeanInterface orderBean)
		{
			try
			{
                base.execute(orderBean);
                FriendActionRecvBean friendActionRecvBean = orderBean as FriendActionRecvBean;
                friendActionRecvBean.msg = StringUtil.chgSpace(friendActionRecvBean.msg);
                if (friendActionRecvBean.msg != string.Empty)
                {
                    PushMessageModule.instance.alert(friendActionRecvBean.msg);
                }
                if (friendActionRecvBean.success != "Y")
                {
                    return false;
                }
                Debug.Log("请求好友回调：" + friendActionRecvBean.act_kind);
                if (friendActionRecvBean.act_kind == "ju_jue_req"
                    || friendActionRecvBean.act_kind == "tong_yi_req")
                {
                    // The count is lowered only when it is nonzero, so it cannot go below zero.
                    // For example, 1 becomes 0, and another reply leaves it at 0.
                    if (GameData.mainRole.friendReqCount != 0)
                    {
                        GameData.mainRole.friendReqCount = GameData.mainRole.friendReqCount - 1;
                        CityModule.instance.changeReqFriendCount(GameData.mainRole.friendReqCount);
                    }
                }
                else if (friendActionRecvBean.act_kind == "add_friend_req")
                {
                    GameData.mainRole.friendReqCount = GameData.mainRole.friendReqCount + 1;
                    CityModule.instance.changeReqFriendCount(GameData.mainRole.friendReqCount);
                }
                FriendModule.instance.refresh();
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
