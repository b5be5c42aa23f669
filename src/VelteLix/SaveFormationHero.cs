/*
 * Handles the server's answer to saving a formation: it hides the waiting indicator and alerts
 * success through Language.get on a case-insensitive "Y", and failure otherwise. A bean of another
 * type throws; the exception is logged and execute returns false.
 */
using System;
using UnityEngine;

namespace VelteLix
{
  public class SaveFormationHero : ServerOrderProcess
  {
    public SaveFormationHero()
    {
    }

    public override bool execute(OrderBeanInterface orderBean)
    {
      try
      {
        WaitingModule.instance.hide();
        SaveFormationHeroRecvBean recvOrder = orderBean as SaveFormationHeroRecvBean;
        bool success;
        if(recvOrder.success.ToUpper() == "Y")
        {
          AlertModule.instance.alert(Language.get("成功保存阵型"));
          success = true;
        }
        else
        {
          AlertModule.instance.alert(Language.get("保存阵型失败"));
          success = false;
        }

        if(success)
        {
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
