/*
 * Fills GameData.headLabelXMLMap from a head-label config. Each child element of the root gives a
 * resource name, a pixel width and a width, stored under that resource name. An error is logged
 * and ends the loop, keeping the entries already stored.
 */
using System;
using System.Xml;
using UnityEngine;

namespace VelteLix {
	public class HeadLabelParser
	{
		public HeadLabelParser ()
		{
  	 	}
  	 	
		/**
	 	 *  解析头顶标签配置
	 	 */
		public void parserXML(string xml){
			try{
				HeadLabelXMLBean headLabelXMLBean;
				XmlDocument xmlDocument = new XmlDocument();
			   	xmlDocument.LoadXml(xml);
			   	XmlNodeList childNodeList = xmlDocument.DocumentElement.ChildNodes;
			   	foreach(XmlElement tag in childNodeList){
			   		headLabelXMLBean = new HeadLabelXMLBean();
			   		headLabelXMLBean.resName = StringUtil.chgSpace(tag.Attributes["resName"].Value);
			   		headLabelXMLBean.pixelsWidth = StringUtil.chgFloat(StringUtil.chgSpace(tag.Attributes["pixelsWidth"].Value));
			   		headLabelXMLBean.width = StringUtil.chgFloat(StringUtil.chgSpace(tag.Attributes["width"].Value));
			   		
			   		GameData.headLabelXMLMap.put(headLabelXMLBean.resName,headLabelXMLBean);
				}
			}catch(Exception ex){
				Debug.Log(ex.Message + "\n" + ex.StackTrace);
			}
		}
		
	 }
}
