using System;
using UnityEngine;

namespace VelteLix
{
    // The inlayGemHandler reply (query, inlay, openHole): the lab's inlay query opens the inlay
    // window, and every reply hands it the gun, its holes and the gems.
    public class InlayGemHandleAction : ServerOrderProcess
    {
        public InlayGemHandleAction()
        {
        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            try
            {
                InlayGemRecvBean bean = orderBean as InlayGemRecvBean;
                if (bean.success != "Y")
                {
                    PushMessageModule.instance.alert(bean.msg);
                    return false;
                }
                if (!InlayGemModule.instance.isShow)
                {
                    WonderLabModule.instance.inlayGemViewShow();
                }
                InlayGemModule.instance.refreshInlayGem(bean);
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
