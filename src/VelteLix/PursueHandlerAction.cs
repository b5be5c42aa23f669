/*
 * Applies the server's pursue list reply: it hides the waiting indicator and stores the pursue,
 * my-entrust and owner-entrust lists on the main role, then on success Y refreshes the
 * PursueModule tab the reply's kind names. Kind PursueList also shows the info message and
 * refreshes the PursueEntrust tab; an unknown kind refreshes nothing. A failed reply shows its
 * error, and an exception is logged and returns false.
 */
using System;
using UnityEngine;

namespace VelteLix {
    public class PursueHandlerAction : ServerOrderProcess {
        public PursueHandlerAction() {

        }

        public override bool execute(OrderBeanInterface orderBean) {
            try {
                base.execute(orderBean);
                PursueHandlerRecvBean retBean = (PursueHandlerRecvBean)orderBean;
                WaitingModule.instance.hide();
                // Stored before success is checked, so a failed reply still replaces all three
                // lists.
                GameData.mainRole.pursueList = retBean.pursueList;
                GameData.mainRole.myEntrustlList = retBean.myList;
                GameData.mainRole.ownerEntrustList = retBean.ownerList;
                Debug.Log(retBean.success);
                if(retBean.success == "Y") {
                    if(retBean.kind == "PursueList") {
                        PushMessageModule.instance.alert(retBean.info);
                        PursueModule.instance.refreshList("PursueEntrust");
                    }
                    else if(retBean.kind == "MyEntrust") {
                        PursueModule.instance.refreshList("MyEntrust");
                    }
                    else if(retBean.kind == "OwnerEntrust") {
                        PursueModule.instance.refreshList("OwnerEntrust");
                    }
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
