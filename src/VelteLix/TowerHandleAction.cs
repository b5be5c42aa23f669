using System;
using UnityEngine;

namespace VelteLix
{
    // The towerHandler reply (query, levelUp, speedUp): the tower levels and the running level-up
    // go to the tower window.
    public class TowerHandleAction : ServerOrderProcess
    {
        public TowerHandleAction()
        {
        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            try
            {
                TowerRecvBean bean = orderBean as TowerRecvBean;
                if (bean.success != "Y")
                {
                    PushMessageModule.instance.alert(bean.msg);
                    return false;
                }
                TowerLevelUpModule.instance.refreshTower(bean);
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
