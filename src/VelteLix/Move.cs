/*
 * Handles a move order by running only the base processing, logging any exception and returning
 * false for it.
 */
using System;
using UnityEngine;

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
