using System;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Runs when the session is lost for longer than the reconnect limit: back to the login window,
	/// which logs in again, the same way ReConnect does when the server answers "relogin".
	/// </summary>
	public class ReLogin : ServerOrderProcess
	{
		public ReLogin()
		{
		}

		public override bool execute(OrderBeanInterface orderBean)
		{
			try
			{
				WaitingModule.instance.hide();
				LoginModule.instance.hideAll();
				LoginModule.instance.show();
				LoginModule.instance.loginToServer();
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
				return false;
			}
			return true;
		}
	}
}
