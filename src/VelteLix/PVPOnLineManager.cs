using UnityEngine;

namespace VelteLix
{
	// The duel against another player in the PvP scene: createRole stands the opponent at the far
	// end of the field, dressed as the player is; start begins the fight. When either fighter
	// falls the result is sent (pvp_status, kind sfr, with the winner's uid), and the server's
	// word on who won comes back through serverRetWhoWin, which shows it on the PvP window.
	public class PVPOnLineManager : EventDispatcher
	{
		private static PVPOnLineManager _instance;

		private Role _role;

		private Role _mainRole;

		private OtherUserBean _userBean;

		private bool _isStart;

		private bool _resultSent;

		public PVPOnLineManager()
		{
		}

		public static PVPOnLineManager instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new PVPOnLineManager();
				}
				return _instance;
			}
		}

		public void createRole(OtherUserBean userBean)
		{
			freeRole();
			_userBean = userBean;
			if(userBean == null)
			{
				return;
			}
			string sex = StringUtil.chgSpace(userBean.roleKind).IndexOf("Female") >= 0 ? "Female" : "Male";
			string roleName = "RS_" + sex + "Body";
			if(GameData.roleXMLMap.get(roleName) == null)
			{
				Debug.Log("PVPOnLineManager no role: " + roleName);
				return;
			}
			_role = new Role(roleName, null, null);
			_role.groupName = GameConstants.pvpDefence;
			_role.isPVPPlayer = true;
			_role.changeAniLinkName(sex);
			_role.sprite.show();
			_role.sprite.position = new Vector3(0f, 0f, (GameConstants.pvpLineCount + GameConstants.pvpSpaceCount) * GameConstants.pvpCellWidth);
			_role.sprite.unityGO.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
			_role.start();
			_role.characterCustomize(userBean.hat, userBean.hair, userBean.glass, userBean.face, userBean.beard,
				userBean.top, userBean.trousers, userBean.shoes, userBean.gun);
		}

		public Role getRole()
		{
			return _role;
		}

		public void start()
		{
			if(_isStart || _role == null)
			{
				return;
			}
			_isStart = true;
			_resultSent = false;
			_role.addEventListener(Events.DEAD, roleDead);
			TPSCameraManager.instance.start();
			_mainRole = TPSCameraManager.instance.getFollowCameraRole();
			if(_mainRole != null)
			{
				_mainRole.addEventListener(Events.DEAD, roleDead);
			}
		}

		public void stop()
		{
			_isStart = false;
			if(_mainRole != null)
			{
				_mainRole.removeEventListener(Events.DEAD, roleDead);
				_mainRole = null;
			}
			freeRole();
		}

		public void serverRetWhoWin(string winUid)
		{
			_isStart = false;
			TPSCameraManager.instance.stop();
			PVPView pvpView = PVPModule.instance.view as PVPView;
			if(pvpView == null)
			{
				return;
			}
			GameObjectUtil.hide(pvpView.FightingPanel.gameObject);
			GameObjectUtil.show(pvpView.FightResultPanel.gameObject);
			if(StringUtil.chgSpace(winUid) == GameData.mainRole.uid)
			{
				pvpView.ResultAlert.text = "你赢得了这场枪战!";
			}
			else
			{
				pvpView.ResultAlert.text = "你输掉了这场枪战...";
			}
		}

		private void roleDead(Events evt)
		{
			if(!_isStart || _resultSent || _userBean == null)
			{
				return;
			}
			_resultSent = true;
			Role dead = (Role)evt.data.get("role");
			PVPStatusSendBean bean = new PVPStatusSendBean();
			bean.cmd = "pvp_status";
			bean.kind = PVPModule.SEND_FIGHT_RESULT;
			// The one left standing wins.
			bean.uid = dead == _role ? GameData.mainRole.uid : _userBean.uid;
			GameData.socket.send(bean);
		}

		private void freeRole()
		{
			if(_role != null)
			{
				_role.removeEventListener(Events.DEAD, roleDead);
				_role.free();
				_role = null;
			}
		}
	}
}
