/*
 * Turns a server friend-list reply into OtherUserBean entries and stores them on the main role, in
 * the slot chosen by the reply's kind. It then tells one open screen to redraw. The waiting
 * indicator is hidden first. Each non-null entry has its uid, screenName, sign, level and roleKind
 * copied, and the stored list is replaced as a whole rather than merged. Exceptions are logged and
 * give false.
 */
using System.Collections.Generic;
using System;
using Dispatcher = VelteLix.Dispatcher;
using Events = VelteLix.Events;
using UnityEngine;

namespace VelteLix
{
	public class FriendList : ServerOrderProcess
	{
		
		public FriendList ()
		{
		}

        public override bool execute(OrderBeanInterface orderBean)
		{
			try
			{
                base.execute(orderBean);
                FriendListRecvBean friendListRecvBean = orderBean as FriendListRecvBean;
                WaitingModule.instance.hide();
                FriendDataBean friendDataBean;
                OtherUserBean otherUserBean;
                List<OtherUserBean> userBeanList = new List<OtherUserBean>();
                // A null list leaves userBeanList empty, so the chosen slot is still replaced and
                // ends up cleared.
                if (friendListRecvBean.list != null)
                {
                    for (int i = 0; i < friendListRecvBean.list.Count; i++)
                    {
                        friendDataBean = friendListRecvBean.list[i];
                        if (friendDataBean == null)
                        {
                            continue;
                        }
                        otherUserBean = new OtherUserBean();
                        otherUserBean.uid = friendDataBean.uid;
                        otherUserBean.screenName = friendDataBean.screenName;
                        otherUserBean.sign = friendDataBean.sign;
                        otherUserBean.level = friendDataBean.level;
                        otherUserBean.roleKind = friendDataBean.roleKind;
                        userBeanList.Add(otherUserBean);
                    }
                }
                // A kind that matches none of the four FriendModule constants stores nothing, but
                // the open screen below is still told to refresh.
                if (friendListRecvBean.kind == FriendModule.HaoYou)
                {
                    GameData.mainRole.haoYouList = userBeanList;
                }
                else if (friendListRecvBean.kind == FriendModule.HeiMingDan)
                {
                    GameData.mainRole.heiMingDanList = userBeanList;
                }
                else if (friendListRecvBean.kind == FriendModule.HaoYouQingQiu)
                {
                    GameData.mainRole.haoYouQingQiuList = userBeanList;
                }
                else if (friendListRecvBean.kind == FriendModule.Enemy)
                {
                    GameData.mainRole.enemyList = userBeanList;
                }
                // Only the first open screen in this order is notified. FriendModule gets the kind
                // and paging values, while MailModule or PursueEntrustModule get a call with no
                // arguments.
                if (FriendModule.instance.isShow)
                {
                    FriendModule.instance.showServerRecvList(friendListRecvBean.kind, friendListRecvBean.page, friendListRecvBean.pageCount);
                }
                else if (MailModule.instance.isShow)
                {
                    MailModule.instance.serverFriendList();
                }
                else if (PursueEntrustModule.instance.isShow)
                {
                    PursueEntrustModule.instance.serverFriendList();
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
