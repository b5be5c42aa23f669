/*
 * Handles the server's answer to saving photos: it alerts the outcome and, on a case-insensitive
 * "Y", replaces the main role's photo list and refreshes the thumbnails.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
  public class PhotoSaveResult : ServerOrderProcess
  {
    public PhotoSaveResult()
    {
    }

    public override bool execute(OrderBeanInterface orderBean)
    {
      try
      {
        Debug.Log("保存成功");
        WaitingModule.instance.hide();
        HeadPhotoRecvBean recvOrder = orderBean as HeadPhotoRecvBean;
        List<string> httpList = recvOrder.photoList;
        if(recvOrder.success.ToUpper() == "Y")
        {
          AlertModule.instance.alert("保存头像成功");
          // A null or empty list leaves the stored photos unchanged, even on success.
          if(httpList != null && httpList.Count > 0)
          {
            GameData.mainRole.photoList = httpList;
            RoleModule.instance.updateThumbnail();
          }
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
