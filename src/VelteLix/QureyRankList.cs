/*
 * Handles a rank query reply by passing the score list and the player's score to the
 * RankingPanelCenter held in RankListManager.instance.obj. A null reply or list returns false; an
 * exception is logged and still returns true.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace VelteLix
{
    /*
     * 查询排行榜
     * */
    public class QureyRankList : ServerOrderProcess
    {
        private GlobalPlayerInfo playerInfo;
        private Array rankArray;
        List<RankingData> rankLists;
        int i = 1;
        public QureyRankList()
        {

        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            try
            {
                base.execute(orderBean);
                QueryRankRecvBean recvBean = orderBean as QueryRankRecvBean;
                if (recvBean == null || recvBean.scoreRankList == null)
                {
                    return false;
                }

                rankArray = recvBean.scoreRankList.ToArray();
                Debug.Log("查询排行榜返回数据成功标志位：" + recvBean.isRankUp.ToString());
                // The third argument is the rank when isRankUp is "Y". Otherwise it is the
                // isRankUp value itself; for example "N" passes "N".
                if (recvBean.isRankUp.ToString() == "Y")
                {

                    (RankListManager.instance.obj as RankingPanelCenter).InitRankingItem(recvBean.scoreRankList, recvBean.score.ToString(), recvBean.rank.ToString());
                }
                else
                {
                   
                    (RankListManager.instance.obj as RankingPanelCenter).InitRankingItem(recvBean.scoreRankList, recvBean.score.ToString(), recvBean.isRankUp.ToString());
                }
            }
            catch (Exception error)
            {
                // Only the stack trace is logged, and execution falls through to return true.
                Debug.Log(error.StackTrace.ToString());
            }
            return true;
        }
    }
}
