/*
 * Builds a fixed table of thirteen kill-count thresholds, from 5 to 120, each mapped to a
 * KillZombieXMLBean whose first init argument repeats the key. All values are literals; each call
 * creates a new map and returns it even if an init throws partway through.
 */
using System;
using UnityEngine;
using ProtoBuf;
using JsonFx.Json;
using System.Xml.Serialization;
using Ionic.Zip;

namespace VelteLix
{
	public class KillZombieXMLBeanParser
	{
		public KillZombieXMLBeanParser()
		{
		}

		public HashMap parser()
		{
			HashMap hashMap = new HashMap(null);
			try
			{
				KillZombieXMLBean killZombieXMLBean = new KillZombieXMLBean();
				// Arguments: the threshold (also the key); a second number that climbs from 5 to
				// 10, mostly in pairs; one text shared by every entry, containing '#' and '&'
				// markers; and a fourth number that grows with the threshold.
				killZombieXMLBean.init("5", "5", "#连杀！奖励&金币", "10");
				hashMap.put("5", killZombieXMLBean);
				KillZombieXMLBean killZombieXMLBean2 = new KillZombieXMLBean();
				killZombieXMLBean2.init("10", "5", "#连杀！奖励&金币", "20");
				hashMap.put("10", killZombieXMLBean2);
				KillZombieXMLBean killZombieXMLBean3 = new KillZombieXMLBean();
				// Thresholds step by 5 only between the first two entries (5 to 10) and by 10
				// after that, so a key such as "15" has no entry.
				killZombieXMLBean3.init("20", "6", "#连杀！奖励&金币", "30");
				hashMap.put("20", killZombieXMLBean3);
				KillZombieXMLBean killZombieXMLBean4 = new KillZombieXMLBean();
				killZombieXMLBean4.init("30", "6", "#连杀！奖励&金币", "50");
				hashMap.put("30", killZombieXMLBean4);
				KillZombieXMLBean killZombieXMLBean5 = new KillZombieXMLBean();
				killZombieXMLBean5.init("40", "7", "#连杀！奖励&金币", "100");
				hashMap.put("40", killZombieXMLBean5);
				KillZombieXMLBean killZombieXMLBean6 = new KillZombieXMLBean();
				killZombieXMLBean6.init("50", "7", "#连杀！奖励&金币", "300");
				hashMap.put("50", killZombieXMLBean6);
				KillZombieXMLBean killZombieXMLBean7 = new KillZombieXMLBean();
				killZombieXMLBean7.init("60", "8", "#连杀！奖励&金币", "400");
				hashMap.put("60", killZombieXMLBean7);
				KillZombieXMLBean killZombieXMLBean8 = new KillZombieXMLBean();
				killZombieXMLBean8.init("70", "8", "#连杀！奖励&金币", "550");
				hashMap.put("70", killZombieXMLBean8);
				KillZombieXMLBean killZombieXMLBean9 = new KillZombieXMLBean();
				killZombieXMLBean9.init("80", "9", "#连杀！奖励&金币", "650");
				hashMap.put("80", killZombieXMLBean9);
				KillZombieXMLBean killZombieXMLBean10 = new KillZombieXMLBean();
				killZombieXMLBean10.init("90", "9", "#连杀！奖励&金币", "780");
				hashMap.put("90", killZombieXMLBean10);
				KillZombieXMLBean killZombieXMLBean11 = new KillZombieXMLBean();
				// The last three entries all pass 10 as the second argument, while the fourth
				// keeps rising: 900, 1050, and finally 1200 at threshold 120.
				killZombieXMLBean11.init("100", "10", "#连杀！奖励&金币", "900");
				hashMap.put("100", killZombieXMLBean11);
				KillZombieXMLBean killZombieXMLBean12 = new KillZombieXMLBean();
				killZombieXMLBean12.init("110", "10", "#连杀！奖励&金币", "1050");
				hashMap.put("110", killZombieXMLBean12);
				KillZombieXMLBean killZombieXMLBean13 = new KillZombieXMLBean();
				killZombieXMLBean13.init("120", "10", "#连杀！奖励&金币", "1200");
				hashMap.put("120", killZombieXMLBean13);
			}
			catch (Exception ex)
			{
				// Logs the message and stack trace on separate lines and keeps going, so entries
				// put before the failure are still returned.
				Debug.Log(ex.Message + "\n" + ex.StackTrace);
			}
			return hashMap;
		}
	}
}
