/*
 * Handles the server's reply to a pursue fight request. On success Y it closes the pursue window,
 * shows the reply's info and hands fightUid, pursueId and uid to CityModule.pursueFightOrder with
 * the flag true; any other success value does nothing. An exception is logged and reported as
 * false.
 */
using System;
using UnityEngine;

namespace VelteLix {
    public class PursueFightAction : ServerOrderProcess {
        public PursueFightAction() {

        }

        public override bool execute(OrderBeanInterface orderBean) {
            try {
                base.execute(orderBean);
                PursueFightRecvBean retBean = (PursueFightRecvBean)orderBean;
                if(retBean.success == "Y") {
                    PursueModule.instance.hide();
                    PushMessageModule.instance.alert(retBean.info);
                    CityModule.instance.pursueFightOrder(retBean.fightUid,true,retBean.pursueId,retBean.uid);
                }
            }
            catch(Exception e) {
                Debug.Log(e.Message + "\n" + e.StackTrace);
                return false;
            }
            return true;
        }
    }
}
