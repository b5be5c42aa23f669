using System;
using UnityEngine;

namespace VelteLix
{
    // The login, login2, createUid and createRole replies go to the login window.
    public class Login : ServerOrderProcess
    {
        public Login()
        {
        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            try
            {
                WaitingModule.instance.hide();
                return LoginModule.instance.loginResult((LoginRecvBean)orderBean);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message + "\n" + e.StackTrace);
                return false;
            }
        }
    }
}
