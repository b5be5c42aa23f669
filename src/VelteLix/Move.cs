using System;
using UnityEngine;
using WitSocket;
using WitCsCommon;

namespace VelteLix
{
  public class Move : ServerOrderProcess
  {
    public Move()
    {
    }

    public override bool execute(OrderBeanInterface orderBean)
    {
      try
      {
        base.execute(orderBean);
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
