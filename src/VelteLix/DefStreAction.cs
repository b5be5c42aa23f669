using System;
using UnityEngine;

namespace VelteLix
{
    // The defense_stre reply: the role's defences after the strengthening, in the lab's list.
    public class DefStreAction : ServerOrderProcess
    {
        public DefStreAction()
        {
        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            // Any exception, such as a bean of another type, is logged and returned as false.
            try
            {
                DefStreRecvBean bean = orderBean as DefStreRecvBean;
                // Anything but "Y" is a failure. The server's msg is shown and the stored list is
                // left as it was.
                if (bean.success != "Y")
                {
                    PushMessageModule.instance.alert(bean.msg);
                    return false;
                }
                // The role's list is replaced only when the reply carries one.
                if (bean.defenseList != null)
                {
                    GameData.mainRole.defenseList = bean.defenseList;
                }
                WonderLabModule.instance.refreshDefenseItemList(bean.defenseList);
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
