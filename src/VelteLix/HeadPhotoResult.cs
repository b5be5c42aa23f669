/*
 * Handles the server's answer to saving the head picture. After hiding the waiting indicator it
 * alerts the outcome, and on a case-insensitive "Y" it passes the returned head type and URL to
 * RoleModule.saveAndUploadHead. Any exception, such as one from a bean of another type, is logged
 * and gives false.
 */
using System;
using UnityEngine;

namespace VelteLix
{
  public class HeadPhotoResult : ServerOrderProcess
  {
    public HeadPhotoResult()
    {
    }

    public override bool execute(OrderBeanInterface orderBean)
    {
      try
      {
        Debug.Log("保存成功");
        WaitingModule.instance.hide();
        HeadPhotoRecvBean recvOrder = orderBean as HeadPhotoRecvBean;
        if(recvOrder.success.ToUpper() == "Y")
        {
          AlertModule.instance.alert("保存头像成功");
          RoleModule.instance.saveAndUploadHead(recvOrder.headType, recvOrder.headUrl, 1);
        }
        else
        {
          AlertModule.instance.alert("保存头像失败");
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
