/*
 * Handles the server's reply to a pet level-up. It closes the waiting indicator and alerts the
 * outcome. On success it stores the pet's new level and level-up points and the main role's
 * experience pool.
 */
using System;
using UnityEngine;

namespace VelteLix
{
    public class SavePetLevelUp : ServerOrderProcess {
		public SavePetLevelUp() {
		}
		
		public override bool execute(OrderBeanInterface orderBean) {
            try {
                WaitingModule.instance.hide();
                SavePetLevelUpRecvBean _recvBean = (SavePetLevelUpRecvBean)orderBean;
                bool _result;
                if (_recvBean.success.ToUpper() == "Y") {
                    AlertModule.instance.alert("成功保存升级信息");
                    _result = true;
                } else {
                    AlertModule.instance.alert("保存升级信息失败");
                    _result = false;
                }
                
                if (_result) {
                    string _id = _recvBean.petID;
                    PetBean _petBean = GameUtil.findPet(_id);
                    if (_petBean == null) {
                        Debug.Log(_id + " petBean is null!");
                        return false;
                    }
                    _petBean.level = _recvBean.level;
                    // The temp copy moves by the same amount as the saved value, so unsaved point
                    // spending survives; e.g. saved 5 and temp 3 with a new value of 8 gives temp
                    // 6 and saved 8.
                    _petBean.tempLeaveLevelUpPoint += _recvBean.leaveLevelUpPoint - _petBean.leaveLevelUpPoint;
                    _petBean.leaveLevelUpPoint = _recvBean.leaveLevelUpPoint;
                    GameData.mainRole.expPool = _recvBean.expPool;
                }
			} catch (System.Exception e) {
            	Debug.Log(e.Message + "\n" + e.StackTrace);
            	return false;
			}
			return true;
		}
	}
}
