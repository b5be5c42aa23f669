using System;
using UnityEngine;

namespace VelteLix
{
    // The mailList reply: the mail of its kind goes to the mail window.
    public class MailList : ServerOrderProcess
    {
        public MailList()
        {
        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            try
            {
                // A bean of another type comes through as null, throws on success, and is logged
                // by the catch.
                MailListRecvBean bean = orderBean as MailListRecvBean;
                if (bean.success != "Y")
                {
                    PushMessageModule.instance.alert(bean.msg);
                    return false;
                }
                // Only a successful reply gets here. The module stores the list under its kind
                // even while another tab is shown.
                MailModule.instance.refreshMailList(bean.kind, bean.mailList);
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
