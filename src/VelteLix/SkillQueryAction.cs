/*
 * On a "Y" reply with a skill bean, stores it as the main role's skillNewBean and tells RoleModule
 * to show the result; a failed reply or missing bean changes nothing and still returns true.
 */
using System;
using UnityEngine;

namespace VelteLix
{
    public class SkillQueryAction : ServerOrderProcess {
		public SkillQueryAction() {
		}
		
		public override bool execute(OrderBeanInterface orderBean) {
            try {
                SkillQueryRecvBean _recvBean = (SkillQueryRecvBean)orderBean;
                if (_recvBean.success.ToUpper() == "Y") {
                    if (_recvBean.skillBean != null) {
                        GameData.mainRole.skillNewBean = _recvBean.skillBean;
                        RoleModule.instance.skillQueryResult();
                    }
                } else {
                    
                }
			} catch (System.Exception e) {
            	Debug.Log(e.Message + "\n" + e.StackTrace);
            	return false;
			} 
			return true;
		}
	}
}
