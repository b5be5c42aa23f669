/*
 * Handles the bag reply only through the base ServerOrderProcess.execute; an exception from it is
 * logged and false is returned.
 */
using System;
using UnityEngine;
using VelteLix;

namespace VelteLix
{
	
    public class RecvBagStuff : ServerOrderProcess
    {
        public RecvBagStuff()
        {
        }
		
		public override bool execute (OrderBeanInterface orderBean)
		{
			try
			{
				base.execute (orderBean);
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);	
				return false;
			}
			return true;
		}
 
    }
}
