using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Fills the GameData tables at start-up: the tables written as code, and the XML tables whose
	/// files are shipped (a missing file leaves its table empty).
	/// </summary>
	public class BeanParser
	{
		public static string headLabelPath = "config/headLabel/headLabel";
		public static string aiSchemePath = "config/ai/aiScheme";
		public static string towerPath = "config/tower/tower";
		public static string tablePath = "config/table/";

		public BeanParser()
		{
		}

		public static void parser()
		{
			try
			{
				GameData.gunUpGridXMLMap = new GunUpGridXMLBeanParser().parser();
				GameData.stuffXMLMap = new ItemXMLBeanParser().parser();
				GameData.killZombieXMLLMap = new KillZombieXMLBeanParser().parser();

				// Row tables: <table><row KEY="..." field="value" .../></table>, one row per key.
				GameData.roleXMLMap = parserTable("role", "libName", typeof(RoleXMLBean));
				GameData.skillXMLMap = parserTable("skill", "skillName", typeof(SkillXMLBean));
				GameData.baseSkillXMLMap = parserTable("baseSkill", "name", typeof(BaseSkillXMLBean));
				GameData.skillLevelUpXMLMap = parserTable("skillLevelUp", "level", typeof(SkillLevelUpXMLBean));
				GameData.gunLevelUpXMLMap = parserTable("gunLevelUp", "id", typeof(GunLevelUpXMLBean));
				GameData.gunItemsXMLMap = parserTable("gunItems", "id", typeof(GunItemsXMLBean));
				GameData.mainRoleLevelUpXMLMap = parserTable("mainRoleLevelUp", "level", typeof(MainRoleLevelUpXMLBean));
				GameData.armyLevelUpXMLMap = parserTable("armyLevelUp", "level", typeof(ArmyLevelUpXMLBean));
				GameData.buildingLevelUpXMLMap = parserTable("buildingLevelUp", "level", typeof(BuildingLevelUpXMLBean));
				GameData.shopGoodsKindXMLMap = parserTable("shopGoodsKind", "goodsKind", typeof(ShopGoodsKindBean));
				GameData.shopGoodsListXMLMap = parserTable("shopGoodsList", "goodsID", typeof(ShopGoodsListBean));
				GameData.attackAniXMLMap = parserTable("attackAni", "aniName", typeof(AttackAniXMLBean));
				GameData.aniSoundXMLMap = parserTable("aniSound", "aniName", typeof(AniSoundXMLBean));
				GameData.sceneTalkXMLMap = parserSceneTalk("sceneTalk");

				string xml = load(headLabelPath);
				if(xml != null)
				{
					new HeadLabelParser().parserXML(xml);
				}
				xml = load(aiSchemePath);
				if(xml != null)
				{
					new AIParser().parser(xml);
				}
				xml = load(towerPath);
				if(xml != null)
				{
					new TowerParser().parserTower(xml);
				}
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}

		/// <summary>
		/// Reads config/table/name: each row becomes a bean of beanType, keyed by its keyAttribute;
		/// every attribute sets the public field of the same name (string, int, long, float or
		/// bool), and attributes without a field are skipped.
		/// </summary>
		public static HashMap parserTable(string name, string keyAttribute, Type beanType)
		{
			HashMap map = new HashMap();
			foreach(XmlElement row in tableRows(name))
			{
				map.put(StringUtil.chgSpace(row.GetAttribute(keyAttribute)), parserRow(row, beanType));
			}
			return map;
		}

		/// <summary>
		/// Reads config/table/name, the scenes' talk scripts: each row is one step (a
		/// SceneTalkXMLBean, set as in parserTable), listed under its sceneID in file order.
		/// </summary>
		public static HashMap parserSceneTalk(string name)
		{
			HashMap map = new HashMap();
			foreach(XmlElement row in tableRows(name))
			{
				string sceneID = StringUtil.chgSpace(row.GetAttribute("sceneID"));
				List<SceneTalkXMLBean> list = map.get(sceneID) as List<SceneTalkXMLBean>;
				if(list == null)
				{
					list = new List<SceneTalkXMLBean>();
					map.put(sceneID, list);
				}
				list.Add((SceneTalkXMLBean)parserRow(row, typeof(SceneTalkXMLBean)));
			}
			return map;
		}

		// The rows of config/table/name; none when the file is not shipped.
		private static List<XmlElement> tableRows(string name)
		{
			List<XmlElement> rows = new List<XmlElement>();
			string xml = load(tablePath + name);
			if(xml == null)
			{
				return rows;
			}
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.LoadXml(xml);
			foreach(XmlNode node in document.DocumentElement.ChildNodes)
			{
				XmlElement row = node as XmlElement;
				if(row != null)
				{
					rows.Add(row);
				}
			}
			return rows;
		}

		private static object parserRow(XmlElement row, Type beanType)
		{
			object bean = Activator.CreateInstance(beanType);
			foreach(XmlAttribute attribute in row.Attributes)
			{
				FieldInfo field = beanType.GetField(attribute.Name);
				if(field != null)
				{
					ClassUtil.setFieldValue(bean, attribute.Name, chgValue(attribute.Value, field.FieldType));
				}
			}
			return bean;
		}

		private static object chgValue(string value, Type type)
		{
			if(type == typeof(int))
			{
				return StringUtil.chgInt(value);
			}
			if(type == typeof(long))
			{
				return StringUtil.chgLong(value);
			}
			if(type == typeof(float))
			{
				return StringUtil.chgFloat(value);
			}
			if(type == typeof(bool))
			{
				return StringUtil.chgBool(value);
			}
			return StringUtil.chgSpace(value);
		}

		private static string load(string path)
		{
			TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
			return asset == null ? null : asset.text;
		}
	}
}
