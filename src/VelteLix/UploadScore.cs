/*
 * Handles a score upload reply by setting two values on the OverlayPanelGUI in
 * RankListManager.instance.obj. IsRecord is true only when isRecord reads "Y", and HighestScore is
 * set to the high score as text. A null reply returns false; exceptions are logged and return
 * true.
 */
using UnityEngine;
using VelteLix;
using System;
namespace VelteLix
{
    /*
     * 上传分数
     * */
    public class UploadScore : ServerOrderProcess
    {
        private GlobalPlayerInfo playerInfo;
        public UploadScore()
        {

        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            try
            {
                base.execute(orderBean);
                UploadScoreRecvBean recvBean = orderBean as UploadScoreRecvBean;
                if (recvBean == null)
                {
                    return false;
                }
                (RankListManager.instance.obj as OverlayPanelGUI).IsRecord = recvBean.isRecord.ToString() == "Y" ? true : false;
                (RankListManager.instance.obj as OverlayPanelGUI).HighestScore = recvBean.highScore.ToString();

             
            }
            catch (Exception error)
            {
                Debug.Log(error.StackTrace.ToString());
            }
            return true;
        }
    }

}
