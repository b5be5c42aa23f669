/*
 * Applies a server state update by reflection. It looks up the public method named by the bean's
 * opration on the main role, or on the pet found by petId when objType is "pet", and invokes it
 * with the bean as its only argument. A missing target or method does nothing, and exceptions are
 * logged and give false.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace VelteLix
{
  //服务器发送过来的状态数据
  public class SyncFields : ServerOrderProcess
  {
    public SyncFields()
    {
    }

    public override bool execute(OrderBeanInterface orderBean)
    {
      try
      {
        base.execute(orderBean);
        SyncFieldsRecvBean recvOrder = (SyncFieldsRecvBean)orderBean;
        string opration = recvOrder.opration;
        object obj = GameData.mainRole;
        if(recvOrder.objType == "pet")
        {
          string uid = recvOrder.petId;
          obj = GameUtil.findPet(uid);
        }
        
        if(obj != null)
        {
          MethodInfo info = obj.GetType().GetMethod(opration);
          if(info != null)
          {
            info.Invoke(obj, new object[]{recvOrder});
          }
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
