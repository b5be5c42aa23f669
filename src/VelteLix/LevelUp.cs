/*
 * Applies a level update from the server to the main role.
 */
using System;
using UnityEngine;

namespace VelteLix
{
  public class LevelUp : ServerOrderProcess
  {
    public LevelUp()
    {
    }

    public override bool execute(OrderBeanInterface orderBean)
    {
      try
      {
        WaitingModule.instance.hide();
        LevelUpRecvBean recvOrder = orderBean as LevelUpRecvBean;
        // The congratulation shows only when the level actually changes. The experience pool and
        // the city head level are set on every message.
        if(recvOrder.level != GameData.mainRole.level)
        {
          GameData.mainRole.level = recvOrder.level;
          PushMessageModule.instance.alert("恭喜你升级了");
        }
        GameData.mainRole.expPool = recvOrder.expPool;

        CityHeadManager.instance.setLevel(recvOrder.level);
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
