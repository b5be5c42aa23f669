/*
 * Handles a fight-rank reply. On success it stores the list on the main role and rebuilds the
 * RankModule rows from it; otherwise it shows the server message.
 */
using UnityEngine;
using System;
namespace VelteLix
{
    public class RankHandleAction : ServerOrderProcess
    {
        public RankHandleAction()
        {

        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            try
            {
                RankRecvBean recvBean = orderBean as RankRecvBean;
                // ToUpper makes the check ignore case, so "y" also counts as success.
                if (recvBean.success.ToUpper() == "Y")
                {
                    GameData.mainRole.fightRankList = recvBean.fightRankList;
                    RankModule.instance.refreshSkillItemList(recvBean.fightRankList);
                }
                else
                {
                    PushMessageModule.instance.alert(recvBean.msg);
                }
            }
            catch (Exception error)
            {
                Debug.Log(error.Message + "\n" + error.StackTrace);
                return false;
            }
            return true;
        }
    }
}
