namespace VelteLix
{
	using System;
	using UnityEngine;

	// The world map's cities from the server (request_city_list): each goes on its tile.
	public class RequestCityList : ServerOrderProcess
	{
		public RequestCityList()
		{
		}

		public override bool execute (OrderBeanInterface orderBean)
		{
			try
			{
				RequestCityListRecvBean bean = orderBean as RequestCityListRecvBean;
				// A failed reply only shows its msg and returns false, and no city is added.
				if(bean.success != "Y")
				{
					PushMessageModule.instance.alert(bean.msg);
					return false;
				}

				// A reply with no cities counts as success with nothing to add.
				if(bean.cityList == null)
				{
					return true;
				}

				for(int i = 0; i < bean.cityList.Count; i++)
				{
					WorldMapManager.instance.addCityInfo(bean.cityList[i]);
				}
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
