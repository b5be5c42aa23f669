/*
 * Handles the server's answer to dismissing a hero: it hides the waiting indicator, alerts success
 * when success reads "Y" in any letter case, and alerts failure otherwise. A bean of another type,
 * or a null success field, throws; the exception is logged and execute returns false.
 */
using System;
using UnityEngine;

namespace VelteLix
{
  public class DeletePet : ServerOrderProcess
  {
    public DeletePet()
    {
    }

    public override bool execute(OrderBeanInterface orderBean)
    {
      try
      {
        WaitingModule.instance.hide();
        DeletePetRecvBean recvOrder = orderBean as DeletePetRecvBean;
        bool success;
        if(recvOrder.success.ToUpper() == "Y")
        {
          AlertModule.instance.alert("成功解雇英雄");
          success = true;
        }
        else
        {
          AlertModule.instance.alert("解雇英雄失败");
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
