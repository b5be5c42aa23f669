/*
 * Builds an in-memory table of sixty weapon upgrade entries from literal values and returns it as
 * a HashMap keyed by entry id. parser creates one GunUpGridXMLBean per entry, fills it through a
 * seventeen-argument init, and puts it into the map under the same id that init receives first.
 * The entries cover three weapon groups, WQ1002, WQ1003 and WQ1004, each split into four tiers of
 * five steps. The three groups carry identical numbers and labels apart from their group id and
 * name string. Nothing is read from a file or stream, so each call builds a new map with the same
 * contents.
 */
using System;
using UnityEngine;
using ProtoBuf;
using JsonFx.Json;
using System.Xml.Serialization;
using Ionic.Zip;

namespace VelteLix
{
	/// <summary>
	/// Holds no fields, so one instance can serve any number of parser calls, and no call affects
	/// another.
	/// </summary>
	public class GunUpGridXMLBeanParser
	{
		/// <summary>
		/// Empty constructor; all the work happens in parser.
		/// </summary>
		public GunUpGridXMLBeanParser()
		{
		}

		/// <summary>
		/// Returns the filled map. If any init or put throws, the entries added before the failure
		/// stay in the map, the later ones are absent, and the only sign of the failure is a log
		/// line.
		/// </summary>
		public HashMap parser()
		{
			// The map is created before the try block so it still exists, and can be returned,
			// after an exception is caught inside it.
			HashMap hashMap = new HashMap(null);
			try
			{
				// Each entry takes the same three steps in the same order: create the bean, call
				// init, then put it under its id.
				GunUpGridXMLBean gunUpGridXMLBean = new GunUpGridXMLBean();
				// Argument order: entry id, group id, group name, tier, step within the tier, tier
				// label, then four label/value pairs whose four values are equal within an entry,
				// a label that extends the tier label, a larger number, and a final "0" or "1"
				// flag. The entry id is the group id followed by the tier digit and the step
				// digit: "WQ1002" + "1" + "1" gives "WQ100211".
				gunUpGridXMLBean.init("WQ100211", "WQ1002", "机枪", "1", "1", "普通", "攻击力", "50", "射速", "50", "精确", "50", "弹容", "50", "普通属性增加", "100", "0");
				// The key repeats the first init argument. The two are written separately, so
				// editing one without the other leaves the map key and the stored id out of step.
				hashMap.put("WQ100211", gunUpGridXMLBean);
				GunUpGridXMLBean gunUpGridXMLBean2 = new GunUpGridXMLBean();
				// The four stat values follow 50 × tier + 10 × (step − 1). For tier 1, step 2 that
				// gives 50 + 10 = 60.
				gunUpGridXMLBean2.init("WQ100212", "WQ1002", "机枪", "1", "2", "普通", "攻击力", "60", "射速", "60", "精确", "60", "弹容", "60", "普通属性增加", "300", "0");
				hashMap.put("WQ100212", gunUpGridXMLBean2);
				GunUpGridXMLBean gunUpGridXMLBean3 = new GunUpGridXMLBean();
				// The sixteenth argument follows 100 + 200 × ((tier − 1) × 5 + step − 1). For tier
				// 1, step 3 that gives 100 + 200 × 2 = 500, so each step adds 200 across tier
				// boundaries as well.
				gunUpGridXMLBean3.init("WQ100213", "WQ1002", "机枪", "1", "3", "普通", "攻击力", "70", "射速", "70", "精确", "70", "弹容", "70", "普通属性增加", "500", "0");
				hashMap.put("WQ100213", gunUpGridXMLBean3);
				GunUpGridXMLBean gunUpGridXMLBean4 = new GunUpGridXMLBean();
				gunUpGridXMLBean4.init("WQ100214", "WQ1002", "机枪", "1", "4", "普通", "攻击力", "80", "射速", "80", "精确", "80", "弹容", "80", "普通属性增加", "700", "0");
				hashMap.put("WQ100214", gunUpGridXMLBean4);
				GunUpGridXMLBean gunUpGridXMLBean5 = new GunUpGridXMLBean();
				// Only the fifth step of each tier passes "1" as the last argument; steps one to
				// four pass "0".
				gunUpGridXMLBean5.init("WQ100215", "WQ1002", "机枪", "1", "5", "普通", "攻击力", "90", "射速", "90", "精确", "90", "弹容", "90", "普通属性增加", "900", "1");
				hashMap.put("WQ100215", gunUpGridXMLBean5);
				GunUpGridXMLBean gunUpGridXMLBean6 = new GunUpGridXMLBean();
				// Tier 2 begins here. The tier label and the label built from it change together,
				// and the stat value moves from 90 at tier 1, step 5 to 100, which is 50 × 2. The
				// sixteenth argument reaches 1100 = 100 + 200 × 5.
				gunUpGridXMLBean6.init("WQ100221", "WQ1002", "机枪", "2", "1", "精良", "攻击力", "100", "射速", "100", "精确", "100", "弹容", "100", "精良属性增加", "1100", "0");
				hashMap.put("WQ100221", gunUpGridXMLBean6);
				GunUpGridXMLBean gunUpGridXMLBean7 = new GunUpGridXMLBean();
				gunUpGridXMLBean7.init("WQ100222", "WQ1002", "机枪", "2", "2", "精良", "攻击力", "110", "射速", "110", "精确", "110", "弹容", "110", "精良属性增加", "1300", "0");
				hashMap.put("WQ100222", gunUpGridXMLBean7);
				GunUpGridXMLBean gunUpGridXMLBean8 = new GunUpGridXMLBean();
				gunUpGridXMLBean8.init("WQ100223", "WQ1002", "机枪", "2", "3", "精良", "攻击力", "120", "射速", "120", "精确", "120", "弹容", "120", "精良属性增加", "1500", "0");
				hashMap.put("WQ100223", gunUpGridXMLBean8);
				GunUpGridXMLBean gunUpGridXMLBean9 = new GunUpGridXMLBean();
				gunUpGridXMLBean9.init("WQ100224", "WQ1002", "机枪", "2", "4", "精良", "攻击力", "130", "射速", "130", "精确", "130", "弹容", "130", "精良属性增加", "1700", "0");
				hashMap.put("WQ100224", gunUpGridXMLBean9);
				GunUpGridXMLBean gunUpGridXMLBean10 = new GunUpGridXMLBean();
				gunUpGridXMLBean10.init("WQ100225", "WQ1002", "机枪", "2", "5", "精良", "攻击力", "140", "射速", "140", "精确", "140", "弹容", "140", "精良属性增加", "1900", "1");
				hashMap.put("WQ100225", gunUpGridXMLBean10);
				GunUpGridXMLBean gunUpGridXMLBean11 = new GunUpGridXMLBean();
				// Tier 3 begins here: stats start at 150 = 50 × 3, and the sixteenth argument at
				// 2100 = 100 + 200 × 10.
				gunUpGridXMLBean11.init("WQ100231", "WQ1002", "机枪", "3", "1", "稀有", "攻击力", "150", "射速", "150", "精确", "150", "弹容", "150", "稀有属性增加", "2100", "0");
				hashMap.put("WQ100231", gunUpGridXMLBean11);
				GunUpGridXMLBean gunUpGridXMLBean12 = new GunUpGridXMLBean();
				gunUpGridXMLBean12.init("WQ100232", "WQ1002", "机枪", "3", "2", "稀有", "攻击力", "160", "射速", "160", "精确", "160", "弹容", "160", "稀有属性增加", "2300", "0");
				hashMap.put("WQ100232", gunUpGridXMLBean12);
				GunUpGridXMLBean gunUpGridXMLBean13 = new GunUpGridXMLBean();
				gunUpGridXMLBean13.init("WQ100233", "WQ1002", "机枪", "3", "3", "稀有", "攻击力", "170", "射速", "170", "精确", "170", "弹容", "170", "稀有属性增加", "2500", "0");
				hashMap.put("WQ100233", gunUpGridXMLBean13);
				GunUpGridXMLBean gunUpGridXMLBean14 = new GunUpGridXMLBean();
				gunUpGridXMLBean14.init("WQ100234", "WQ1002", "机枪", "3", "4", "稀有", "攻击力", "180", "射速", "180", "精确", "180", "弹容", "180", "稀有属性增加", "2700", "0");
				hashMap.put("WQ100234", gunUpGridXMLBean14);
				GunUpGridXMLBean gunUpGridXMLBean15 = new GunUpGridXMLBean();
				gunUpGridXMLBean15.init("WQ100235", "WQ1002", "机枪", "3", "5", "稀有", "攻击力", "190", "射速", "190", "精确", "190", "弹容", "190", "稀有属性增加", "2900", "1");
				hashMap.put("WQ100235", gunUpGridXMLBean15);
				GunUpGridXMLBean gunUpGridXMLBean16 = new GunUpGridXMLBean();
				// Tier 4 begins here: stats start at 200 = 50 × 4, and the sixteenth argument at
				// 3100 = 100 + 200 × 15.
				gunUpGridXMLBean16.init("WQ100241", "WQ1002", "机枪", "4", "1", "史诗", "攻击力", "200", "射速", "200", "精确", "200", "弹容", "200", "史诗属性增加", "3100", "0");
				hashMap.put("WQ100241", gunUpGridXMLBean16);
				GunUpGridXMLBean gunUpGridXMLBean17 = new GunUpGridXMLBean();
				gunUpGridXMLBean17.init("WQ100242", "WQ1002", "机枪", "4", "2", "史诗", "攻击力", "210", "射速", "210", "精确", "210", "弹容", "210", "史诗属性增加", "3300", "0");
				hashMap.put("WQ100242", gunUpGridXMLBean17);
				GunUpGridXMLBean gunUpGridXMLBean18 = new GunUpGridXMLBean();
				gunUpGridXMLBean18.init("WQ100243", "WQ1002", "机枪", "4", "3", "史诗", "攻击力", "220", "射速", "220", "精确", "220", "弹容", "220", "史诗属性增加", "3500", "0");
				hashMap.put("WQ100243", gunUpGridXMLBean18);
				GunUpGridXMLBean gunUpGridXMLBean19 = new GunUpGridXMLBean();
				gunUpGridXMLBean19.init("WQ100244", "WQ1002", "机枪", "4", "4", "史诗", "攻击力", "230", "射速", "230", "精确", "230", "弹容", "230", "史诗属性增加", "3700", "0");
				hashMap.put("WQ100244", gunUpGridXMLBean19);
				GunUpGridXMLBean gunUpGridXMLBean20 = new GunUpGridXMLBean();
				// Last entry of group WQ1002 and its highest values: stats 240 = 50 × 4 + 10 × 4,
				// sixteenth argument 3900 = 100 + 200 × 19, flag "1".
				gunUpGridXMLBean20.init("WQ100245", "WQ1002", "机枪", "4", "5", "史诗", "攻击力", "240", "射速", "240", "精确", "240", "弹容", "240", "史诗属性增加", "3900", "1");
				hashMap.put("WQ100245", gunUpGridXMLBean20);
				GunUpGridXMLBean gunUpGridXMLBean21 = new GunUpGridXMLBean();
				// Group WQ1003 begins. From here its twenty entries copy WQ1002 exactly except for
				// the group id, the name string and the id prefix, so a balance change to one
				// group must be repeated in the others by hand.
				gunUpGridXMLBean21.init("WQ100311", "WQ1003", "火箭弹", "1", "1", "普通", "攻击力", "50", "射速", "50", "精确", "50", "弹容", "50", "普通属性增加", "100", "0");
				hashMap.put("WQ100311", gunUpGridXMLBean21);
				GunUpGridXMLBean gunUpGridXMLBean22 = new GunUpGridXMLBean();
				gunUpGridXMLBean22.init("WQ100312", "WQ1003", "火箭弹", "1", "2", "普通", "攻击力", "60", "射速", "60", "精确", "60", "弹容", "60", "普通属性增加", "300", "0");
				hashMap.put("WQ100312", gunUpGridXMLBean22);
				GunUpGridXMLBean gunUpGridXMLBean23 = new GunUpGridXMLBean();
				gunUpGridXMLBean23.init("WQ100313", "WQ1003", "火箭弹", "1", "3", "普通", "攻击力", "70", "射速", "70", "精确", "70", "弹容", "70", "普通属性增加", "500", "0");
				hashMap.put("WQ100313", gunUpGridXMLBean23);
				GunUpGridXMLBean gunUpGridXMLBean24 = new GunUpGridXMLBean();
				gunUpGridXMLBean24.init("WQ100314", "WQ1003", "火箭弹", "1", "4", "普通", "攻击力", "80", "射速", "80", "精确", "80", "弹容", "80", "普通属性增加", "700", "0");
				hashMap.put("WQ100314", gunUpGridXMLBean24);
				GunUpGridXMLBean gunUpGridXMLBean25 = new GunUpGridXMLBean();
				gunUpGridXMLBean25.init("WQ100315", "WQ1003", "火箭弹", "1", "5", "普通", "攻击力", "90", "射速", "90", "精确", "90", "弹容", "90", "普通属性增加", "900", "1");
				hashMap.put("WQ100315", gunUpGridXMLBean25);
				GunUpGridXMLBean gunUpGridXMLBean26 = new GunUpGridXMLBean();
				// As in the first group, tier 2, step 1 resets the flag to "0" and lifts the stats
				// to 100.
				gunUpGridXMLBean26.init("WQ100321", "WQ1003", "火箭弹", "2", "1", "精良", "攻击力", "100", "射速", "100", "精确", "100", "弹容", "100", "精良属性增加", "1100", "0");
				hashMap.put("WQ100321", gunUpGridXMLBean26);
				GunUpGridXMLBean gunUpGridXMLBean27 = new GunUpGridXMLBean();
				gunUpGridXMLBean27.init("WQ100322", "WQ1003", "火箭弹", "2", "2", "精良", "攻击力", "110", "射速", "110", "精确", "110", "弹容", "110", "精良属性增加", "1300", "0");
				hashMap.put("WQ100322", gunUpGridXMLBean27);
				GunUpGridXMLBean gunUpGridXMLBean28 = new GunUpGridXMLBean();
				gunUpGridXMLBean28.init("WQ100323", "WQ1003", "火箭弹", "2", "3", "精良", "攻击力", "120", "射速", "120", "精确", "120", "弹容", "120", "精良属性增加", "1500", "0");
				hashMap.put("WQ100323", gunUpGridXMLBean28);
				GunUpGridXMLBean gunUpGridXMLBean29 = new GunUpGridXMLBean();
				gunUpGridXMLBean29.init("WQ100324", "WQ1003", "火箭弹", "2", "4", "精良", "攻击力", "130", "射速", "130", "精确", "130", "弹容", "130", "精良属性增加", "1700", "0");
				hashMap.put("WQ100324", gunUpGridXMLBean29);
				GunUpGridXMLBean gunUpGridXMLBean30 = new GunUpGridXMLBean();
				gunUpGridXMLBean30.init("WQ100325", "WQ1003", "火箭弹", "2", "5", "精良", "攻击力", "140", "射速", "140", "精确", "140", "弹容", "140", "精良属性增加", "1900", "1");
				hashMap.put("WQ100325", gunUpGridXMLBean30);
				GunUpGridXMLBean gunUpGridXMLBean31 = new GunUpGridXMLBean();
				gunUpGridXMLBean31.init("WQ100331", "WQ1003", "火箭弹", "3", "1", "稀有", "攻击力", "150", "射速", "150", "精确", "150", "弹容", "150", "稀有属性增加", "2100", "0");
				hashMap.put("WQ100331", gunUpGridXMLBean31);
				GunUpGridXMLBean gunUpGridXMLBean32 = new GunUpGridXMLBean();
				gunUpGridXMLBean32.init("WQ100332", "WQ1003", "火箭弹", "3", "2", "稀有", "攻击力", "160", "射速", "160", "精确", "160", "弹容", "160", "稀有属性增加", "2300", "0");
				hashMap.put("WQ100332", gunUpGridXMLBean32);
				GunUpGridXMLBean gunUpGridXMLBean33 = new GunUpGridXMLBean();
				gunUpGridXMLBean33.init("WQ100333", "WQ1003", "火箭弹", "3", "3", "稀有", "攻击力", "170", "射速", "170", "精确", "170", "弹容", "170", "稀有属性增加", "2500", "0");
				hashMap.put("WQ100333", gunUpGridXMLBean33);
				GunUpGridXMLBean gunUpGridXMLBean34 = new GunUpGridXMLBean();
				gunUpGridXMLBean34.init("WQ100334", "WQ1003", "火箭弹", "3", "4", "稀有", "攻击力", "180", "射速", "180", "精确", "180", "弹容", "180", "稀有属性增加", "2700", "0");
				hashMap.put("WQ100334", gunUpGridXMLBean34);
				GunUpGridXMLBean gunUpGridXMLBean35 = new GunUpGridXMLBean();
				gunUpGridXMLBean35.init("WQ100335", "WQ1003", "火箭弹", "3", "5", "稀有", "攻击力", "190", "射速", "190", "精确", "190", "弹容", "190", "稀有属性增加", "2900", "1");
				hashMap.put("WQ100335", gunUpGridXMLBean35);
				GunUpGridXMLBean gunUpGridXMLBean36 = new GunUpGridXMLBean();
				gunUpGridXMLBean36.init("WQ100341", "WQ1003", "火箭弹", "4", "1", "史诗", "攻击力", "200", "射速", "200", "精确", "200", "弹容", "200", "史诗属性增加", "3100", "0");
				hashMap.put("WQ100341", gunUpGridXMLBean36);
				GunUpGridXMLBean gunUpGridXMLBean37 = new GunUpGridXMLBean();
				gunUpGridXMLBean37.init("WQ100342", "WQ1003", "火箭弹", "4", "2", "史诗", "攻击力", "210", "射速", "210", "精确", "210", "弹容", "210", "史诗属性增加", "3300", "0");
				hashMap.put("WQ100342", gunUpGridXMLBean37);
				GunUpGridXMLBean gunUpGridXMLBean38 = new GunUpGridXMLBean();
				gunUpGridXMLBean38.init("WQ100343", "WQ1003", "火箭弹", "4", "3", "史诗", "攻击力", "220", "射速", "220", "精确", "220", "弹容", "220", "史诗属性增加", "3500", "0");
				hashMap.put("WQ100343", gunUpGridXMLBean38);
				GunUpGridXMLBean gunUpGridXMLBean39 = new GunUpGridXMLBean();
				gunUpGridXMLBean39.init("WQ100344", "WQ1003", "火箭弹", "4", "4", "史诗", "攻击力", "230", "射速", "230", "精确", "230", "弹容", "230", "史诗属性增加", "3700", "0");
				hashMap.put("WQ100344", gunUpGridXMLBean39);
				GunUpGridXMLBean gunUpGridXMLBean40 = new GunUpGridXMLBean();
				gunUpGridXMLBean40.init("WQ100345", "WQ1003", "火箭弹", "4", "5", "史诗", "攻击力", "240", "射速", "240", "精确", "240", "弹容", "240", "史诗属性增加", "3900", "1");
				hashMap.put("WQ100345", gunUpGridXMLBean40);
				GunUpGridXMLBean gunUpGridXMLBean41 = new GunUpGridXMLBean();
				// Group WQ1004 begins, again with the same tier and step numbers as the two groups
				// before it.
				gunUpGridXMLBean41.init("WQ100411", "WQ1004", "喷火器", "1", "1", "普通", "攻击力", "50", "射速", "50", "精确", "50", "弹容", "50", "普通属性增加", "100", "0");
				hashMap.put("WQ100411", gunUpGridXMLBean41);
				GunUpGridXMLBean gunUpGridXMLBean42 = new GunUpGridXMLBean();
				gunUpGridXMLBean42.init("WQ100412", "WQ1004", "喷火器", "1", "2", "普通", "攻击力", "60", "射速", "60", "精确", "60", "弹容", "60", "普通属性增加", "300", "0");
				hashMap.put("WQ100412", gunUpGridXMLBean42);
				GunUpGridXMLBean gunUpGridXMLBean43 = new GunUpGridXMLBean();
				gunUpGridXMLBean43.init("WQ100413", "WQ1004", "喷火器", "1", "3", "普通", "攻击力", "70", "射速", "70", "精确", "70", "弹容", "70", "普通属性增加", "500", "0");
				hashMap.put("WQ100413", gunUpGridXMLBean43);
				GunUpGridXMLBean gunUpGridXMLBean44 = new GunUpGridXMLBean();
				gunUpGridXMLBean44.init("WQ100414", "WQ1004", "喷火器", "1", "4", "普通", "攻击力", "80", "射速", "80", "精确", "80", "弹容", "80", "普通属性增加", "700", "0");
				hashMap.put("WQ100414", gunUpGridXMLBean44);
				GunUpGridXMLBean gunUpGridXMLBean45 = new GunUpGridXMLBean();
				gunUpGridXMLBean45.init("WQ100415", "WQ1004", "喷火器", "1", "5", "普通", "攻击力", "90", "射速", "90", "精确", "90", "弹容", "90", "普通属性增加", "900", "1");
				hashMap.put("WQ100415", gunUpGridXMLBean45);
				GunUpGridXMLBean gunUpGridXMLBean46 = new GunUpGridXMLBean();
				gunUpGridXMLBean46.init("WQ100421", "WQ1004", "喷火器", "2", "1", "精良", "攻击力", "100", "射速", "100", "精确", "100", "弹容", "100", "精良属性增加", "1100", "0");
				hashMap.put("WQ100421", gunUpGridXMLBean46);
				GunUpGridXMLBean gunUpGridXMLBean47 = new GunUpGridXMLBean();
				gunUpGridXMLBean47.init("WQ100422", "WQ1004", "喷火器", "2", "2", "精良", "攻击力", "110", "射速", "110", "精确", "110", "弹容", "110", "精良属性增加", "1300", "0");
				hashMap.put("WQ100422", gunUpGridXMLBean47);
				GunUpGridXMLBean gunUpGridXMLBean48 = new GunUpGridXMLBean();
				gunUpGridXMLBean48.init("WQ100423", "WQ1004", "喷火器", "2", "3", "精良", "攻击力", "120", "射速", "120", "精确", "120", "弹容", "120", "精良属性增加", "1500", "0");
				hashMap.put("WQ100423", gunUpGridXMLBean48);
				GunUpGridXMLBean gunUpGridXMLBean49 = new GunUpGridXMLBean();
				gunUpGridXMLBean49.init("WQ100424", "WQ1004", "喷火器", "2", "4", "精良", "攻击力", "130", "射速", "130", "精确", "130", "弹容", "130", "精良属性增加", "1700", "0");
				hashMap.put("WQ100424", gunUpGridXMLBean49);
				GunUpGridXMLBean gunUpGridXMLBean50 = new GunUpGridXMLBean();
				gunUpGridXMLBean50.init("WQ100425", "WQ1004", "喷火器", "2", "5", "精良", "攻击力", "140", "射速", "140", "精确", "140", "弹容", "140", "精良属性增加", "1900", "1");
				hashMap.put("WQ100425", gunUpGridXMLBean50);
				GunUpGridXMLBean gunUpGridXMLBean51 = new GunUpGridXMLBean();
				gunUpGridXMLBean51.init("WQ100431", "WQ1004", "喷火器", "3", "1", "稀有", "攻击力", "150", "射速", "150", "精确", "150", "弹容", "150", "稀有属性增加", "2100", "0");
				hashMap.put("WQ100431", gunUpGridXMLBean51);
				GunUpGridXMLBean gunUpGridXMLBean52 = new GunUpGridXMLBean();
				gunUpGridXMLBean52.init("WQ100432", "WQ1004", "喷火器", "3", "2", "稀有", "攻击力", "160", "射速", "160", "精确", "160", "弹容", "160", "稀有属性增加", "2300", "0");
				hashMap.put("WQ100432", gunUpGridXMLBean52);
				GunUpGridXMLBean gunUpGridXMLBean53 = new GunUpGridXMLBean();
				gunUpGridXMLBean53.init("WQ100433", "WQ1004", "喷火器", "3", "3", "稀有", "攻击力", "170", "射速", "170", "精确", "170", "弹容", "170", "稀有属性增加", "2500", "0");
				hashMap.put("WQ100433", gunUpGridXMLBean53);
				GunUpGridXMLBean gunUpGridXMLBean54 = new GunUpGridXMLBean();
				gunUpGridXMLBean54.init("WQ100434", "WQ1004", "喷火器", "3", "4", "稀有", "攻击力", "180", "射速", "180", "精确", "180", "弹容", "180", "稀有属性增加", "2700", "0");
				hashMap.put("WQ100434", gunUpGridXMLBean54);
				GunUpGridXMLBean gunUpGridXMLBean55 = new GunUpGridXMLBean();
				gunUpGridXMLBean55.init("WQ100435", "WQ1004", "喷火器", "3", "5", "稀有", "攻击力", "190", "射速", "190", "精确", "190", "弹容", "190", "稀有属性增加", "2900", "1");
				hashMap.put("WQ100435", gunUpGridXMLBean55);
				GunUpGridXMLBean gunUpGridXMLBean56 = new GunUpGridXMLBean();
				// The last tier of the third group: the flag is "1" only on its fifth step,
				// WQ100445.
				gunUpGridXMLBean56.init("WQ100441", "WQ1004", "喷火器", "4", "1", "史诗", "攻击力", "200", "射速", "200", "精确", "200", "弹容", "200", "史诗属性增加", "3100", "0");
				hashMap.put("WQ100441", gunUpGridXMLBean56);
				GunUpGridXMLBean gunUpGridXMLBean57 = new GunUpGridXMLBean();
				gunUpGridXMLBean57.init("WQ100442", "WQ1004", "喷火器", "4", "2", "史诗", "攻击力", "210", "射速", "210", "精确", "210", "弹容", "210", "史诗属性增加", "3300", "0");
				hashMap.put("WQ100442", gunUpGridXMLBean57);
				GunUpGridXMLBean gunUpGridXMLBean58 = new GunUpGridXMLBean();
				gunUpGridXMLBean58.init("WQ100443", "WQ1004", "喷火器", "4", "3", "史诗", "攻击力", "220", "射速", "220", "精确", "220", "弹容", "220", "史诗属性增加", "3500", "0");
				hashMap.put("WQ100443", gunUpGridXMLBean58);
				GunUpGridXMLBean gunUpGridXMLBean59 = new GunUpGridXMLBean();
				gunUpGridXMLBean59.init("WQ100444", "WQ1004", "喷火器", "4", "4", "史诗", "攻击力", "230", "射速", "230", "精确", "230", "弹容", "230", "史诗属性增加", "3700", "0");
				hashMap.put("WQ100444", gunUpGridXMLBean59);
				GunUpGridXMLBean gunUpGridXMLBean60 = new GunUpGridXMLBean();
				// Final entry, giving 3 groups × 4 tiers × 5 steps = 60 keys, none repeated.
				gunUpGridXMLBean60.init("WQ100445", "WQ1004", "喷火器", "4", "5", "史诗", "攻击力", "240", "射速", "240", "精确", "240", "弹容", "240", "史诗属性增加", "3900", "1");
				hashMap.put("WQ100445", gunUpGridXMLBean60);
			}
			catch (Exception ex)
			{
				// Message and stack trace are joined with a space into one log line. The exception
				// is not rethrown.
				Debug.Log(ex.Message + " " + ex.StackTrace);
			}
			// Reached both after success and after a caught failure, so the returned map alone
			// does not show whether all sixty entries were added.
			return hashMap;
		}
	}
}
