/*
 * Builds a fixed map of six item definitions keyed by item name, using literal values instead of
 * reading a file. Each ItemXMLBean gets thirteen string arguments through init, and the first is
 * the same name used as its map key.
 */
using System;
using UnityEngine;
using ProtoBuf;
using JsonFx.Json;
using System.Xml.Serialization;
using Ionic.Zip;

namespace VelteLix
{
	public class ItemXMLBeanParser
	{
		public ItemXMLBeanParser()
		{
		}

		public HashMap parser()
		{
			HashMap hashMap = new HashMap(null);
			try
			{
				ItemXMLBean itemXMLBean = new ItemXMLBean();
				itemXMLBean.init("9级生命宝石", "修改英雄的技能生命属性", "1", "10", "1", "宝石", "stone.png", string.Empty, "hp", "宝石", "生命", "9", string.Empty);
				hashMap.put("9级生命宝石", itemXMLBean);
				// The variable is reused, but a new ItemXMLBean is created each time, so every key
				// gets its own object.
				itemXMLBean = new ItemXMLBean();
				itemXMLBean.init("喇叭", "世界聊天道具", "1", "10", "1", "道具 ", "laba.png", string.Empty, string.Empty, "laba", string.Empty, string.Empty, string.Empty);
				hashMap.put("喇叭", itemXMLBean);
				itemXMLBean = new ItemXMLBean();
				// From here on only the name and description are filled; the other eleven
				// arguments are string.Empty.
				itemXMLBean.init("恢复声望礼包", "恢复10000点声望", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
				hashMap.put("恢复声望礼包", itemXMLBean);
				itemXMLBean = new ItemXMLBean();
				itemXMLBean.init("免战牌", "10小时免战", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
				hashMap.put("免战牌", itemXMLBean);
				itemXMLBean = new ItemXMLBean();
				itemXMLBean.init("大血瓶", "恢复1000点生命值", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
				hashMap.put("大血瓶", itemXMLBean);
				itemXMLBean = new ItemXMLBean();
				itemXMLBean.init("小血瓶", "恢复200点生命值", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
				hashMap.put("小血瓶", itemXMLBean);
			}
			catch (Exception ex)
			{
				// On failure, entries added before the exception remain in the map that is
				// returned.
				Debug.Log(ex.Message + "\n" + ex.StackTrace);
			}
			return hashMap;
		}
	}
}
