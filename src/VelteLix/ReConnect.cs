/*
 * Handles the server's reply to a reconnect attempt and restarts the socket keep-alive unless a
 * relogin is required.
 */
using System;
using UnityEngine;

namespace VelteLix
{
  //重连状态
  public class ReConnect : ServerOrderProcess
  {
    public ReConnect()
    {
    }

    public override bool execute(OrderBeanInterface orderBean)
    {
      try
      {
        base.execute(orderBean);
        ReConnectRecvBean recvOrder = (ReConnectRecvBean)orderBean;
        if(recvOrder == null)
        {
          return false;
        }
        
        //是否连接成功
        if(recvOrder.success == "N")
        {
          // Only an exact "N" counts as failure. Kind "relogin" resets the login windows, logs in
          // again and returns false without keep-alive. Any other failure shows its message and
          // still falls through to restart keep-alive.
          if(recvOrder.kind == "relogin")
          {
            LoginModule.instance.hideAll();
            LoginModule.instance.show();
            LoginModule.instance.loginToServer();
            return false;
          }
          else
          {
            if(recvOrder.msg != string.Empty)
            {
              PushMessageModule.instance.alert(recvOrder.msg);
            }
          }
        }

        socket.startKeepActive();

        PushMessageModule.instance.alert("重新连接服务器...");
      }
      catch(Exception error)
      {
        Debug.Log(error.Message + "\n" + error.StackTrace);
        return false;
      }
      
      return true;
    }
  }
}
