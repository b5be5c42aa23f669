/*
 * Handles a generic server reply: after base processing it reads the reply type and switches on
 * "mail" and "itemBuy", and any other type passes through with no effect. A bean of another type
 * makes the type read throw; the exception is logged and execute returns false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
  //服务器应答
  public class ServerReponse : ServerOrderProcess
  {
    public ServerReponse()
    {
    }

    private static Dictionary<string, int>  ut;
    public override bool execute(OrderBeanInterface orderBean)
    {
      try
      {
        base.execute(orderBean);
        ServerReponseRecvBean recvOrder = orderBean as ServerReponseRecvBean;
        string type = recvOrder.type;
        switch(type)
        {
        case "mail":
          if(recvOrder.success) {}
          break;
        case "itemBuy":
          if(recvOrder.success) {}
          else {}
          break; 
        }
        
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
