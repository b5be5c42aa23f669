using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
    // The gunParts_query reply: the role's elements, and the parts of the gun ("strengthen") or
    // its advancement cells ("upGrid") in the lab's list.
    public class GunPartsAction : ServerOrderProcess
    {
        public GunPartsAction()
        {
        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            try
            {
                GunPartsRecvBean bean = orderBean as GunPartsRecvBean;
                if (bean.success != "Y")
                {
                    PushMessageModule.instance.alert(bean.msg);
                    return false;
                }
                // The part list shows the elements of its selected part, so they come first.
                keepElements(bean.fireEleList, bean.cartridgeEleList, bean.shotCameraEleList, bean.gunPipeEleList);
                if (bean.type == "upGrid")
                {
                    WonderLabModule.instance.refreshGunUpGridItemList(bean.gunUpGridList);
                }
                else
                {
                    WonderLabModule.instance.refreshGunPartsItemList(bean.gunPartsList);
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.Message + "\n" + e.StackTrace);
                return false;
            }
            return true;
        }

        // Keeps the element lists that a lab reply carries as the role's; a list left out stays.
        internal static void keepElements(List<GunEleListBean> fire, List<GunEleListBean> cartridge,
            List<GunEleListBean> shotCamera, List<GunEleListBean> gunPipe)
        {
            if (fire != null)
            {
                GameData.mainRole.fireEleList = fire;
            }
            if (cartridge != null)
            {
                GameData.mainRole.cartridgeEleList = cartridge;
            }
            if (shotCamera != null)
            {
                GameData.mainRole.shotCameraEleList = shotCamera;
            }
            if (gunPipe != null)
            {
                GameData.mainRole.gunPipeEleList = gunPipe;
            }
        }
    }
}
