/*
 * Handles the server's reply to a pet save. It closes the waiting indicator and alerts success or
 * failure. On success it commits the pet's pending temp values (HP, hurt, name, level-up points)
 * into its saved fields.
 */
using System;
using UnityEngine;

namespace VelteLix
{ 
    public class SavePetInfo:ServerOrderProcess {
		public SavePetInfo() {
		}
		
		public override bool execute(OrderBeanInterface orderBean) {
            try {
                WaitingModule.instance.hide();
                SavePetInfoRecvBean _recvBean = (SavePetInfoRecvBean)orderBean;
                bool _result;
                if (_recvBean.success.ToUpper() == "Y") {
                    AlertModule.instance.alert("成功保存英雄信息");
                    _result = true;
                } else {
                    AlertModule.instance.alert("保存英雄信息失败");
                    _result = false;
                }

                // On failure the temp fields keep the unsaved edits, and the method still returns
                // true because processing finished.
                if (_result) {
                    string _id = _recvBean.petID;
                    PetBean _petBean = GameUtil.findPet(_id);
                    // A missing pet returns false after the success alert has already been shown.
                    if (_petBean == null) {
                        Debug.Log(_id + " petBean is null!");
                        return false;
                    }
                    _petBean.hp = _petBean.tempHP;
                    _petBean.hurt = _petBean.tempHurt;
                    _petBean.name = _petBean.tempName;
                    _petBean.leaveLevelUpPoint = _petBean.tempLeaveLevelUpPoint;
                }
			} catch (System.Exception e) {
            	Debug.Log(e.Message + "\n" + e.StackTrace);
            	return false;
			}
			return true;
		}
	}
}
