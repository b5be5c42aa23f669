using System;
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
                if (bean.fireEleList != null)
                {
                    GameData.mainRole.fireEleList = bean.fireEleList;
                }
                if (bean.cartridgeEleList != null)
                {
                    GameData.mainRole.cartridgeEleList = bean.cartridgeEleList;
                }
                if (bean.shotCameraEleList != null)
                {
                    GameData.mainRole.shotCameraEleList = bean.shotCameraEleList;
                }
                if (bean.gunPipeEleList != null)
                {
                    GameData.mainRole.gunPipeEleList = bean.gunPipeEleList;
                }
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
    }
}
