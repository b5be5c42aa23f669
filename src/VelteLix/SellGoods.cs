/*
 * Handles a sell reply. It shows any non-empty server message and logs the success flag with the
 * message, without changing game state. It returns false only when an exception occurs.
 */
using UnityEngine;
using System;
namespace VelteLix
{
    public class SellGoods : ServerOrderProcess
    {
        public SellGoods()
        {

        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            SellGoodsRecvBean recvBean = null;
            try
            {
                base.execute(orderBean);
                recvBean = orderBean as SellGoodsRecvBean;
                if (recvBean.msg != string.Empty)
                {
                    PushMessageModule.instance.alert(recvBean.msg);
                }
                // The flag is only logged here, so success and failure are handled the same way.
                Debug.Log(recvBean.success+" "+ recvBean.msg);
                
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
