/*
 * Handles a nickname save reply. "Y" tells the PlayerNameBasis in RankListManager.instance.obj to
 * set the name and then calls GoEndLess. "N" passes the server's error to FailtResult. Any other
 * flag does nothing.
 */
using UnityEngine;
using System;
using VelteLix;
namespace VelteLix
{
    /*
     * 设置昵称
     * */
    public class SetNickname : ServerOrderProcess
    {
        private GlobalPlayerInfo playerInfo;
        public SetNickname()
        {

        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            try
            {
                base.execute(orderBean);
                SaveNickNameRecvBean recvBean = orderBean as SaveNickNameRecvBean;
                // Only a null reply returns false; an exception is logged and still returns true.
                if (recvBean == null)
                {
                    return false;
                }
                if ((recvBean.success == "Y"))
                {
                    (RankListManager.instance.obj as PlayerNameBasis).SetPlayerName();
                    Debug.Log("设置昵称成功");

                    // Reached only after the name has been set on the success path.
                    GameData.eventHandleFunction.GoEndLess();
                }
                else if (recvBean.success == "N")
                {
                    (RankListManager.instance.obj as PlayerNameBasis).FailtResult(recvBean.error);
                    Debug.Log("设置昵称失败");
                }
            }
            catch (Exception error)
            {
                Debug.Log(error.StackTrace.ToString());
            }
            return true;
        }
    }
}
