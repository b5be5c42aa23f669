using System;
using UnityEngine;

namespace VelteLix
{
    // The wonderLab_upload reply: the guns and defences of the role, and whether the gun
    // advancement is open, go to the lab's gun list.
    public class WonderLabAction : ServerOrderProcess
    {
        public WonderLabAction()
        {
        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            try
            {
                // A bean of another type gives null here, which ends in the catch below and
                // returns false.
                WonderLabRecvBean bean = orderBean as WonderLabRecvBean;
                // Any value other than "Y" is treated as failure: msg is shown and false returned.
                if (bean.success != "Y")
                {
                    PushMessageModule.instance.alert(bean.msg);
                    return false;
                }
                // A null list keeps the role's previous list.
                if (bean.gunList != null)
                {
                    GameData.mainRole.gunsList = bean.gunList;
                }
                if (bean.defenseList != null)
                {
                    GameData.mainRole.defenseList = bean.defenseList;
                }
                WonderLabModule.instance.refreshGunItemList(GameData.mainRole.gunsList);
                WonderLabModule.instance.refreshGunItemList(bean.openUpGrid);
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
