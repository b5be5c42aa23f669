/*
 * Replaces the main role's list of monster uids that cannot be fled from with the server's list,
 * dropping null entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
  //收到不能逃跑的怪物列表(不能逃跑的怪物列表)
  public class RecvNoRunAwayOgreList : ServerOrderProcess
  {
    public RecvNoRunAwayOgreList()
    {
    }

    public override bool execute(OrderBeanInterface orderBean)
    {
      try
      {
        base.execute(orderBean);
        NoRunAwayOgreListRecvBean recvOrder = orderBean as NoRunAwayOgreListRecvBean;
        
        string uid;
        // A fresh list is built, so a throw partway through, for example from a null list in the
        // bean, leaves the previous list in place and returns false.
        List<string> list = new List<string>();
        for(int i=0; i<recvOrder.list.Count; i++)
        {
          uid = recvOrder.list[i];
          if(uid == null)
          {
            continue;
          }
          list.Add(uid);
        }
        GameData.mainRole.noRunAwayOgre = list;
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
