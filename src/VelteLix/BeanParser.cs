using System;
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
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}

		private static string load(string path)
		{
			TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
			return asset == null ? null : asset.text;
		}
	}
}
