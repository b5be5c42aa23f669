using System;
using UnityEngine;

namespace VelteLix
{
    // The gunUpGrid reply: the role's guns after the advancement, and the gun's advancement cells
    // in the lab's list.
    public class GunUpGridAction : ServerOrderProcess
    {
        public GunUpGridAction()
        {
        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            try
            {
                // With any other bean type, "as" gives null. bean.success then throws, and the
                // catch returns false.
                GunUpGridRecvBean bean = orderBean as GunUpGridRecvBean;
                if (bean.success != "Y")
                {
                    PushMessageModule.instance.alert(bean.msg);
                    return false;
                }
                // A reply without gunList keeps the role's current guns. The advancement cells are
                // refreshed either way.
                if (bean.gunList != null)
                {
                    GameData.mainRole.gunsList = bean.gunList;
                }
                WonderLabModule.instance.refreshGunUpGridItemList(bean.gunUpGridList);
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
