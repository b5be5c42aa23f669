/*
 * Turns a server reply describing another player into an OtherUserBean and hands it to whichever
 * of the role or mail windows is open. Any server message is shown first, then a failed or short
 * reply is rejected before parsing. Fields are read positionally from the reply's array, converted
 * by StringUtil helpers, and copied one by one onto the bean.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VelteLix
{ 
    public class RequestRoleInfo:ServerOrderProcess {
		public RequestRoleInfo() {
		}
		
		public override bool execute(OrderBeanInterface orderBean) {
            try {
                RequestRoleInfoRecvBean _recvBean = (RequestRoleInfoRecvBean)orderBean;
                // The message is alerted whenever it is non-empty, even if the reply then counts
                // as failed.
                if (_recvBean.msg != string.Empty) {
                    PushMessageModule.instance.alert(_recvBean.msg);
                }
                // Only an exact "N" counts as failure here; any other success value goes on to the
                // array checks.
                if (_recvBean.success == "N" || _recvBean.array == null || _recvBean.array.Count < 16) {
                    return false;
                }
                string _uid = null;
                int _goldMoney = 0;
                string _screenName = null;
                string _roleKind = null;
                int _level = 0;
                int _vip = 0;
                int _reward = 0;
                string _hat = null;
                string _hair = null;
                string _glass = null;
                string _face = null;
                string _beard = null;
                string _top = null;
                string _trousers = null;
                string _shoes = null;
                string _gun = null;
                string _gunFightScreenName = null;
                bool _gunFightWin = false;
                int _gunFightLevel = 0;
                string _gunFightUid = null;
                string _headUrl = null;
                string _headType = null;

                List<string> _array = _recvBean.array;
                // _pos advances once per read, so the statements below must stay in the server's
                // field order: uid, gold, screen name, role kind, level, VIP, reward, nine
                // appearance slots from hat to gun, four gun fight fields, then head URL and head
                // type.
                int _pos = 0;
                _uid = StringUtil.chgSpace(_array[_pos++]);
                _goldMoney = StringUtil.chgInt(_array[_pos++]);
                _screenName = StringUtil.chgSpace(_array[_pos++]);
                _roleKind = StringUtil.chgSpace(_array[_pos++]);
                _level = StringUtil.chgInt(_array[_pos++]);
                _vip = StringUtil.chgInt(_array[_pos++]);
                _reward = StringUtil.chgInt(_array[_pos++]);
                _hat = StringUtil.chgSpace(_array[_pos++]);
                _hair = StringUtil.chgSpace(_array[_pos++]);
                _glass = StringUtil.chgSpace(_array[_pos++]);
                _face = StringUtil.chgSpace(_array[_pos++]);
                _beard = StringUtil.chgSpace(_array[_pos++]);
                _top = StringUtil.chgSpace(_array[_pos++]);
                _trousers = StringUtil.chgSpace(_array[_pos++]);
                _shoes = StringUtil.chgSpace(_array[_pos++]);
                _gun = StringUtil.chgSpace(_array[_pos++]);
                _gunFightScreenName = StringUtil.chgSpace(_array[_pos++]);
                _gunFightWin = StringUtil.chgBool(_array[_pos++]);
                _gunFightLevel = StringUtil.chgInt(_array[_pos++]);
                _gunFightUid = StringUtil.chgSpace(_array[_pos++]);
                _headUrl = StringUtil.chgSpace(_array[_pos++]);
                _headType = StringUtil.chgSpace(_array[_pos++]);

                OtherUserBean _otherUser = new OtherUserBean();
                _otherUser.uid = _uid;
                _otherUser.goldMoney = _goldMoney;
                _otherUser.screenName = _screenName;
                _otherUser.roleKind = _roleKind;
                _otherUser.level = _level;
                _otherUser.vip = _vip;
                _otherUser.reward = _reward;
                _otherUser.hat = _hat;
                _otherUser.hair = _hair;
                _otherUser.glass = _glass;
                _otherUser.face = _face;
                _otherUser.beard = _beard;
                _otherUser.top = _top;
                _otherUser.trousers = _trousers;
                _otherUser.shoes = _shoes;
                _otherUser.gun = _gun;
                _otherUser.gunFightScreenName = _gunFightScreenName;
                _otherUser.gunFightWin = _gunFightWin;
                _otherUser.gunFightLevel = _gunFightLevel;
                _otherUser.gunFightUid = _gunFightUid;
                _otherUser.headUrl = _headUrl;
                _otherUser.headType = _headType;

                // The photo list goes onto the main role, not onto the OtherUserBean.
                GameData.mainRole.photoList = _recvBean.photoList;
                // RoleModule takes priority when both windows are showing; if neither is, the
                // parsed bean is dropped and the call still returns true.
                if (RoleModule.instance.isShow) {
                    RoleModule.instance.setUserBean(_otherUser);
                } else if (MailModule.instance.isShow) {
                    MailModule.instance.show2DRole(_otherUser);
                }
			} catch (System.Exception e) {
            	Debug.Log(e.Message + "\n" + e.StackTrace);
            	return false;
			}
			return true;
		}
	}
}
