using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace VelteLix
{
	public class XMLParser
	{
		public XMLParser()
		{
		}

		/// <summary>
		/// Orders from the server, keyed by cmd name and by id.
		/// </summary>
		public static HashMap parserClientRecvXML(string xml)
		{
			return new ClientRecvParser().parser(xml);
		}

		/// <summary>
		/// Orders to the server, keyed by cmd name and by id.
		/// </summary>
		public static HashMap parserClientSendXML(string xml)
		{
			return new ClientSendParser().parser(xml);
		}

		/// <summary>
		/// Web orders, keyed by cmd name.
		/// </summary>
		public static HashMap parserWebOrderRecvXML(string xml)
		{
			return new WebOrderRecvParser().parser(xml);
		}

		/// <summary>
		/// Animation clip names by action key:
		/// &lt;aniClipData&gt;&lt;ani name="R_GeChangJia_DaiJi" clips="R_GeChangJia_DaiJi,..."/&gt;...
		/// gives "R_GeChangJia_DaiJi" -> List&lt;string&gt; of the clip names in order.
		/// </summary>
		public static HashMap parserAniClipXML(string xml)
		{
			HashMap aniMap = new HashMap();
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.LoadXml(xml);
				string name;
				List<string> clips;
				foreach(XmlNode node in xmlDocument.DocumentElement.ChildNodes)
				{
					XmlElement xe = node as XmlElement;
					if(xe == null)
					{
						continue;
					}
					name = StringUtil.chgSpace(xe.GetAttribute("name"));
					if(name == string.Empty)
					{
						continue;
					}
					clips = new List<string>();
					foreach(string clip in xe.GetAttribute("clips").Split(','))
					{
						if(StringUtil.chgSpace(clip) != string.Empty)
						{
							clips.Add(StringUtil.chgSpace(clip));
						}
					}
					aniMap.put(name, clips);
				}
			}
			catch(Exception ex)
			{
				Debug.Log(ex.Message + "\n" + ex.StackTrace);
			}
			return aniMap;
		}
	}
}
