using System;
using UnityEngine;

namespace VelteLix
{
    // The gunParts_Stre reply: the role's guns and elements after the strengthening, the parts
    // again with the strengthened one selected, and whether the advancement is open now.
    public class PartStreAction : ServerOrderProcess
    {
        public PartStreAction()
        {
        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            try
            {
                PartStreRecvBean bean = orderBean as PartStreRecvBean;
                if (bean.success != "Y")
                {
                    PushMessageModule.instance.alert(bean.msg);
                    return false;
                }
                if (bean.gunList != null)
                {
                    GameData.mainRole.gunsList = bean.gunList;
                }
                GunPartsAction.keepElements(bean.fireEleList, bean.cartridgeEleList, bean.shotCameraEleList, bean.gunPipeEleList);
                WonderLabModule.instance.refreshItems(bean.gunPartsList, bean.gunPartType);
                WonderLabModule.instance.refreshGunItemList(bean.openUpGride);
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
