using UnityEngine;

namespace VelteLix
{
	// Signs the player in to the city server. With a session kept from the last sign-in it logs in
	// again with that (login2); otherwise with the account typed in LoginView (login). A device
	// with no account yet gets LoginNoIDView, whose button makes one with a generated password
	// (createUid) and meanwhile picks its role and nick name in SelectRoleView (createRole, with
	// the uid that the createUid reply gave). The account is kept in PlayerPrefs; the replies come
	// back through the Login handler to loginResult.
	public class LoginModule : ModuleInterfaceNGUI
	{
		private static LoginModule _instance;

		private static string _userNameKey = "velteLixUserName";

		private static string _passwordKey = "velteLixPassword";

		private LoginView _root;

		private LoginNoIDView _noIDView;

		private SelectRoleView _selectRoleView;

		private string _roleKind = "Male";

		public LoginModule()
		{
			init();
		}

		public static LoginModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new LoginModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("LoginView");
			_root = (LoginView)view;
			_root.layer = NUIInterface.MiddleLayer;
			_root.addEvent(_root.LoginButton, Events.MOUSE_CLICK, loginClick);
			_root.addEvent(_root.LogOutButton, Events.MOUSE_CLICK, logOutClick);

			_noIDView = new LoginNoIDView();
			if(_noIDView.gameObject != null)
			{
				_noIDView.layer = NUIInterface.MiddleLayer;
				_noIDView.addEvent(_noIDView.LoginButton, Events.MOUSE_CLICK, quickStartClick);
				_noIDView.addEvent(_noIDView.LogOutButton, Events.MOUSE_CLICK, haveAccountClick);
			}
			_selectRoleView = new SelectRoleView();
			if(_selectRoleView.gameObject != null)
			{
				_selectRoleView.layer = NUIInterface.MiddleLayer + 1;
				_selectRoleView.addEvent(_selectRoleView.Role1Head, Events.MOUSE_CLICK, maleClick);
				_selectRoleView.addEvent(_selectRoleView.Role2Head, Events.MOUSE_CLICK, femaleClick);
				_selectRoleView.addEvent(_selectRoleView.OkButton, Events.MOUSE_CLICK, createRoleClick);
			}
			hide();
		}

		public override void show()
		{
			base.show();
			showView(_selectRoleView, false);
			string userName = PlayerPrefs.GetString(_userNameKey);
			_root.AlertLabel.text = string.Empty;
			_root.UserNameInput.label.text = userName;
			_root.PassWordInput.label.text = PlayerPrefs.GetString(_passwordKey);
			// A device with no account gets the quick start instead of the account form.
			showView(_noIDView, userName == string.Empty);
		}

		public override void hide()
		{
			base.hide();
			showView(_noIDView, false);
			showView(_selectRoleView, false);
		}

		public void loginToServer()
		{
			string uid = StringUtil.chgSpace(GameData.mainRole.uid);
			string sessionID = StringUtil.chgSpace(GameData.mainRole.sessionID);
			if(uid != string.Empty && sessionID != string.Empty)
			{
				WaitingModule.instance.show();
				Login2SendBean bean = new Login2SendBean();
				bean.cmd = "login2";
				bean.uid = uid;
				bean.sessionID = sessionID;
				send(bean);
				return;
			}
			login(PlayerPrefs.GetString(_userNameKey), PlayerPrefs.GetString(_passwordKey));
		}

		// The server's answer to login, login2, createUid or createRole. The uid and session it
		// gives are the main role's from now on; the createUid answer leaves the role choice open,
		// the others close the window, keep the session alive and open the home city unless it is
		// shown (after a relogin, which hid every window, it opens again).
		public bool loginResult(LoginRecvBean bean)
		{
			if(bean.success != "Y")
			{
				_root.AlertLabel.text = StringUtil.chgSpace(bean.msg) == string.Empty ? "登录失败" : bean.msg;
				return false;
			}
			if(StringUtil.chgSpace(bean.uid) != string.Empty)
			{
				GameData.mainRole.uid = bean.uid;
			}
			if(StringUtil.chgSpace(bean.sessionID) != string.Empty)
			{
				GameData.mainRole.sessionID = bean.sessionID;
			}
			if(bean.cmd == "createUid")
			{
				return true;
			}
			if(StringUtil.chgSpace(bean.nickName) != string.Empty)
			{
				GameData.mainRole.screenName = bean.nickName;
			}
			if(StringUtil.chgSpace(bean.roleKind) != string.Empty)
			{
				GameData.mainRole.roleKind = bean.roleKind;
			}
			if(bean.level > 0)
			{
				GameData.mainRole.level = bean.level;
			}
			if(StringUtil.chgSpace(bean.gun) != string.Empty)
			{
				GameData.mainRole.gun = bean.gun;
			}
			GameData.mainRole.goldMoney = bean.goldMoney;
			GameData.mainRole.diamondMoney = bean.diamondMoney;
			hide();
			GameData.socket.startKeepActive();
			if(!CityModule.instance.isShow)
			{
				CityModule.instance.showCity(GameData.mainRole.uid, GameData.mainRole.screenName, null, null, GameConstants.citySceneName);
			}
			return true;
		}

		// The new account picks its role and nick name while the server makes it.
		private void selectRole()
		{
			_roleKind = "Male";
			_selectRoleView.Label.text = "男";
			_selectRoleView.Input.label.text = string.Empty;
			showView(_noIDView, false);
			showView(_selectRoleView, true);
		}

		private void login(string userName, string password)
		{
			userName = StringUtil.chgSpace(userName);
			password = StringUtil.chgSpace(password);
			if(userName == string.Empty || password == string.Empty)
			{
				_root.AlertLabel.text = "请输入帐号和密码";
				return;
			}
			_root.AlertLabel.text = "登录中...";
			PlayerPrefs.SetString(_userNameKey, userName);
			PlayerPrefs.SetString(_passwordKey, password);
			WaitingModule.instance.show();
			LoginSendBean bean = new LoginSendBean();
			bean.cmd = "login";
			bean.userName = userName;
			bean.password = password;
			send(bean);
		}

		private void showView(NUIInterface nuiView, bool visible)
		{
			if(nuiView == null || nuiView.gameObject == null)
			{
				return;
			}
			if(visible)
			{
				GameObjectUtil.show(nuiView.gameObject);
			}
			else
			{
				GameObjectUtil.hide(nuiView.gameObject);
			}
		}

		private void loginClick(Events evt)
		{
			// The account typed in replaces any kept session.
			GameData.mainRole.sessionID = string.Empty;
			login(_root.UserNameInput.label.text, _root.PassWordInput.label.text);
		}

		private void logOutClick(Events evt)
		{
			GameData.mainRole.uid = string.Empty;
			GameData.mainRole.sessionID = string.Empty;
			PlayerPrefs.DeleteKey(_passwordKey);
			_root.PassWordInput.label.text = string.Empty;
			_root.AlertLabel.text = string.Empty;
		}

		private void quickStartClick(Events evt)
		{
			string userName = "u" + (StringUtil.chgSpace(GameData.DeviceID) != string.Empty ? GameData.DeviceID : StringUtil.passwordBuilder(10));
			string password = StringUtil.passwordBuilder(8);
			PlayerPrefs.SetString(_userNameKey, userName);
			PlayerPrefs.SetString(_passwordKey, password);
			WaitingModule.instance.show();
			CreateUidSendBean bean = new CreateUidSendBean();
			bean.cmd = "createUid";
			bean.userName = userName;
			bean.password = password;
			send(bean);
			selectRole();
		}

		private void haveAccountClick(Events evt)
		{
			showView(_noIDView, false);
		}

		private void maleClick(Events evt)
		{
			_roleKind = "Male";
			_selectRoleView.Label.text = "男";
		}

		private void femaleClick(Events evt)
		{
			_roleKind = "Female";
			_selectRoleView.Label.text = "女";
		}

		private void createRoleClick(Events evt)
		{
			string nickName = StringUtil.chgSpace(_selectRoleView.Input.label.text);
			if(nickName == string.Empty)
			{
				PushMessageModule.instance.alert("请输入昵称");
				return;
			}
			WaitingModule.instance.show();
			CreateRoleSendBean bean = new CreateRoleSendBean();
			bean.cmd = "createRole";
			bean.uid = GameData.mainRole.uid;
			bean.password = PlayerPrefs.GetString(_passwordKey);
			bean.roleKind = _roleKind;
			bean.nickName = nickName;
			send(bean);
		}
	}
}
