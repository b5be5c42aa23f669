/*
 * Handles the reply to publishing a pursue. It hides the waiting indicator; on success Y it shows
 * the info, stores the returned pursue list on the main role, closes the entrust window and
 * reopens the pursue window, otherwise it shows the error. An exception is logged and returns
 * false.
 */
using System;
using UnityEngine;

namespace VelteLix {
    public class PursuePublishAction : ServerOrderProcess {
        public PursuePublishAction() {

        }

        public override bool execute(OrderBeanInterface orderBean) {
            try {
                base.execute(orderBean);
                PursuePublishRecvBean retBean = (PursuePublishRecvBean)orderBean;
                WaitingModule.instance.hide();
                if(retBean.success == "Y") {
                    PushMessageModule.instance.alert(retBean.info);
                    GameData.mainRole.pursueList = retBean.pursueList;
                    PursueEntrustModule.instance.hide();
                    PursueModule.instance.show();
                }
                else {
                    PushMessageModule.instance.alert(retBean.error);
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
