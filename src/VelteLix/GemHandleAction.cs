using System;
using UnityEngine;

namespace VelteLix
{
    // The gemHandler and cpeGem replies: the lab's gem query opens the compose window, and every
    // reply hands the gems (and a compose result) to it.
    public class GemHandleAction : ServerOrderProcess
    {
        public GemHandleAction()
        {
        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            try
            {
                GemHandleRecvBean bean = orderBean as GemHandleRecvBean;
                if (bean.success != "Y")
                {
                    PushMessageModule.instance.alert(bean.msg);
                    return false;
                }
                if (!GemModule.instance.isShow)
                {
                    WonderLabModule.instance.gemViewShow();
                }
                GemModule.instance.refreshGemList(bean);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message + "\n" + e.StackTrace);
                return false;
            }
            return true;
        }
    }
}
