/*
 * Builds GameData.aiXMLMap from a scheme XML. Each child of the root is a scheme whose name keys a
 * new list of AILineBean. Each child element of a scheme names a JSON resource under config/ai/,
 * which is loaded, turned into an AILineBean and appended to that list. Any GameObject held by the
 * loaded line or its nodes is destroyed at once and the reference cleared.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace VelteLix
{
	public class AIParser
	{
		public AIParser ()
		{
		}
		
		public void parser(string xml){
			XmlDocument xmlDocument = null;
			List<AILineBean> list = null;
			AILineBean aiLineBean = null;
			AILineNodeBean aiLineNodeBean = null;
			try{
				xmlDocument = new XmlDocument();
				xmlDocument.LoadXml(xml);
				
				//方案
				string schemeKey;
				string schemeLibName;
				string aiXML;
				int j = 0;
				int cnt = 0;
				XmlNodeList childNodeList = xmlDocument.DocumentElement.ChildNodes;
				foreach(XmlElement schemeTag in childNodeList){
					schemeKey = StringUtil.chgSpace(schemeTag.Attributes["name"].Value);
					list = new List<AILineBean>();
					// The list is stored before it is filled. An exception later in this scheme
					// leaves a partly filled list in the map and ends the parse of every later
					// scheme.
					GameData.aiXMLMap.put(schemeKey,list);
					foreach(XmlElement roleTag in schemeTag){
						schemeLibName = StringUtil.chgSpace(roleTag.Attributes["name"].Value);
						aiXML = string.Empty + Resources.Load("config/ai/" + schemeLibName);
						aiLineBean = (AILineBean)JsonUtil.toObject(aiXML,typeof(AILineBean));
						if(aiLineBean == null){
							Debug.Log(schemeLibName+" aiLineBean is null");
							continue;
						} else {
							list.Add(aiLineBean);
							if(aiLineBean.go != null){
								GameObject.DestroyImmediate(aiLineBean.go);
								aiLineBean.go = null;
							}
							
							// A null nodeList makes Count throw. The outer catch logs it, which
							// stops the parse here rather than skipping only this line.
							cnt = aiLineBean.nodeList.Count;
							for(j=0;j<cnt;j++){
								aiLineNodeBean = aiLineBean.nodeList[j];
								if(aiLineNodeBean == null){
									Debug.Log(schemeLibName+" aiLineNodeBean is null");
									continue;
								} else {
									if(aiLineNodeBean.go != null){
										GameObject.DestroyImmediate(aiLineNodeBean.go);
										aiLineNodeBean.go = null;
									}
								}
							}
							
						}
					}
				}
				
			}catch(Exception ex){
				Debug.Log(ex.Message + "\n" + ex.StackTrace);
			}
		}
	}
}
