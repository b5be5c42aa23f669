/*
 * Defines an empty order bean and a handler whose execute runs the base processing, logging any
 * exception and returning false for it.
 */
using System;
using UnityEngine;

namespace VelteLix
{
  public class CultivatePetBean : OrderBeanInterface
  {
    public CultivatePetBean()
    {
    }
  }

  public class CultivatePet : ServerOrderProcess
  {
    public CultivatePet()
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
