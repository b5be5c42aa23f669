/*
 * Handles the server's reply to a purchase. It shows the server's message when one is sent, or
 * else a fixed text chosen by the success flag. On success it copies the new gold and diamond
 * balances onto the main role and tells ShopModule which goods were bought. Any exception is
 * logged and makes it return false.
 */
using UnityEngine;
using System;
namespace VelteLix
{
    public class Buy:ServerOrderProcess
    {
        public Buy()
        {

        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            BuyRecvBean recvBean = null;
            try
            {
                base.execute(orderBean);
                recvBean = orderBean as BuyRecvBean;
                // A non-empty server message replaces both fixed texts, so the flag only picks the
                // text when the message is empty.
                if (recvBean.msg != string.Empty)
                {
                    PushMessageModule.instance.alert(recvBean.msg);
                }
                else if (recvBean.success=="Y")
                {
                    PushMessageModule.instance.alert("购买成功");
                }
                else if (recvBean.success == "N")
                {
                    PushMessageModule.instance.alert("购买失败");
                }
                // This check is separate from the alert chain, so balances are updated on "Y" even
                // when a server message was shown instead of the success text.
                if (recvBean.success == "Y")
                {
                    GameData.mainRole.goldMoney = recvBean.goldMoney;
                    GameData.mainRole.diamondMoney = recvBean.diamondMoney;
                    ShopModule.instance.buyGoodsSuccess(recvBean.allKind, recvBean.subKind, recvBean.goodsID);
                }
            }
            catch (Exception error)
            {
                Debug.Log(error.Message+"\n"+error.StackTrace);
                return false;
            }
            return true;
        }
    }
}
