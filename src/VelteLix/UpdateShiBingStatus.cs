/*
 * Processes replies to the update_shibing_status requests sent by RoleHeroModule. A "Y" reply
 * updates gold and military money. An employ reply only stores the new soldier timing list. Other
 * kinds refresh the soldier list and the barracks window, then, by kind, raise alerts, restart the
 * countdown timer or update the city scene.
 */
using System;
using UnityEngine;

namespace VelteLix
{ 
    public class UpdateShiBingStatus:ServerOrderProcess {
		public UpdateShiBingStatus() {
		}
		
		public override bool execute(OrderBeanInterface orderBean) {
            try {
                WaitingModule.instance.hide();
                UpdateShiBingStatusRecvBean _recvBean = (UpdateShiBingStatusRecvBean)orderBean;
                if (_recvBean.msg != string.Empty) {
                    PushMessageModule.instance.alert(_recvBean.msg);
                }
                // Only an exact "Y" counts as success; the message alert above has already run
                // either way.
                if (_recvBean.success != "Y") {
                    return false;
                }
                
                GameData.mainRole.goldMoney = _recvBean.goldMoney;
                GameData.mainRole.militaryMoney = _recvBean.militaryMoney;
                CityModule.instance.setMoney();
                if (_recvBean.kind == "employ") {
                    // RoleHeroModule's timerHandler parses this list into countdowns on its next
                    // tick.
                    GameData.mainRole.soldierList = _recvBean.soidlerEmployeTime;
                    return true;
                }
                
                if (_recvBean.shiBingList != null) {
                    GameData.mainRole.shiBingList = _recvBean.shiBingList;
                }
                ShopGoodsListBean _shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(_recvBean.shiBingBean.gunGoodsID);
                // Runs after the list replacement above, so its merge works against the server's
                // new list when one was sent.
                RoleHeroModule.instance.serverRefreshGunList(_recvBean.shiBingBean);
                if (_recvBean.kind == "levelup") {
                    if (_shopGoodsListBean != null) {
                        PushMessageModule.instance.alert("成功提升" + _shopGoodsListBean.goodsName + "到" + _recvBean.shiBingBean.level + "级");
                    }
                } else if (_recvBean.kind == "add") {
                    ArmyLevelUpXMLBean _armyLevelUpXMLBean = (ArmyLevelUpXMLBean)GameData.armyLevelUpXMLMap.get("" + GameData.mainRole.bingYingLevel);
                    if (_armyLevelUpXMLBean != null) {
                        PushMessageModule.instance.alert("雇佣成功, 经验+" + _armyLevelUpXMLBean.buyExp);
                    }
                    // The new timing list is stored before the timer restarts, so the first tick
                    // after the restart reads the updated employ times.
                    GameData.mainRole.soldierList = _recvBean.soidlerEmployeTime;
                    RoleHeroModule.instance.startRoleHeroTimer();
                }
                if (_recvBean.kind == "update" || _recvBean.kind == "levelup") {
                    CitySceneManager.instance.updateShiBing(_recvBean.shiBingBean.id, _recvBean.shiBingBean.level, _recvBean.shiBingBean.x, _recvBean.shiBingBean.y, _recvBean.shiBingBean.standMapID);
                }
			} catch (System.Exception e) {
            	Debug.Log(e.Message + "\n" + e.StackTrace);
            	return false;
			} 
			return true;
		}
	}
}
