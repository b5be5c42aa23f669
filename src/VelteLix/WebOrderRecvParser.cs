/*
 * Parses web order definitions into a new HashMap from name to OrderXMLBean, filling only name,
 * process and info and reading no id. Non-element children are skipped, and any error returns null
 * rather than a partial map.
 */
using System;
using System.Xml;
using UnityEngine;

namespace VelteLix {
	public class WebOrderRecvParser
	{
		public WebOrderRecvParser ()
		{
		}
		
		public HashMap parser(string xml){
			XmlDocument xmlDocument = null;
			HashMap orderMap = null;
			try{
				orderMap = new HashMap();
				xmlDocument = new XmlDocument();
				xmlDocument.LoadXml(xml);
				string orderProcess;
				string orderName;
				string orderInfo;
				
				OrderXMLBean orderXMLBean;
				XmlNodeList childNodeList = xmlDocument.DocumentElement.ChildNodes;
				foreach(XmlNode xn in childNodeList){
					XmlElement xe = xn as XmlElement;
					if(xe == null) continue;
					orderProcess = StringUtil.chgSpace(xe.Attributes["process"].Value);
					orderName = StringUtil.chgSpace(xe.Attributes["name"].Value);
					orderInfo = StringUtil.chgSpace(xe.Attributes["info"].Value);
					
					orderXMLBean = new OrderXMLBean();
					orderXMLBean.name = orderName;
					orderXMLBean.process = orderProcess;
					orderXMLBean.info = orderInfo;
					// Name is the only key here, so lookups by numeric id, which the client
					// parsers allow, do not reach these beans.
					orderMap.put(orderName,orderXMLBean);
				}
			}catch(Exception ex){
				Debug.Log(ex.Message + "\n" + ex.StackTrace);
				return null;
			}
			
			return orderMap;
		}
	}
}
