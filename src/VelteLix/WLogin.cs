/*
 * execute casts the order to HashMap and logs its cmd, uid and name; it returns false only for a
 * null map.
 */
using System;
using UnityEngine;

namespace VelteLix
{
	public class WLogin:WebOrderProcess
	{
		public WLogin()
		{

		}

		public override bool execute(System.Object order)
		{
			try
			{
				HashMap orderMap = (HashMap)order;
				
				if(orderMap == null)
				{
					return false;
				}
				Debug.Log("orderMap:"+orderMap.get("cmd")+" uid:"+orderMap.get("uid")+" name:"+orderMap.get("name"));
			}
			catch(System.Exception e)
			{
				Debug.Log(e.StackTrace.ToString());
			}
			return true;
		}
	}
}
