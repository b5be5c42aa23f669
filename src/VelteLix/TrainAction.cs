/*
 * Applies a training reply. On success it updates diamonds for the start and stop handlers or the
 * experience pool for expRecv, then passes the training bean to RoleTrainModule. On failure it
 * alerts the server message. The city money display refreshes either way.
 */
using System;
using UnityEngine;

namespace VelteLix
{
    public class TrainAction : ServerOrderProcess {
		public TrainAction() {
		}
		
		public override bool execute(OrderBeanInterface orderBean) {
            try { 
                TrainRecvBean _recvBean = (TrainRecvBean)orderBean;
                if (_recvBean.success.ToUpper() == "Y") {
                    // Handler names are matched exactly as the server sends them.
                    if ("sartTrain" == _recvBean.handler || "stopTrain" == _recvBean.handler) {
                        GameData.mainRole.diamondMoney = _recvBean.diamondMoney;
                    } else if ("expRecv" == _recvBean.handler) {
                        GameData.mainRole.expPool = _recvBean.exp;
                    }
                    RoleTrainModule.instance.queryTrainBack(_recvBean.heroTrainBean);
                } else {
                    PushMessageModule.instance.alert(_recvBean.msg);
                }
                CityModule.instance.setMoney();
			} catch (System.Exception e) {
            	Debug.Log(e.Message + "\n" + e.StackTrace);
            	return false;
			} 
			return true;
		}
	}
}
