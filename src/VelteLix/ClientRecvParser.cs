/*
 * Parses an order definition XML into a new HashMap of OrderXMLBean. There is one bean per child
 * element of the root, carrying its id, name, process, bean and info attributes. Any failure, such
 * as a missing attribute, makes parser return null instead of a partial map.
 */
using System;
using System.Xml;
using UnityEngine;

namespace VelteLix 
{
	public class ClientRecvParser
	{
		public ClientRecvParser ()
		{
		}
		
		public HashMap parser(string xml){
			XmlDocument xmlDocument = null;
			HashMap orderMap = null;
			try{
				orderMap = new HashMap();
				xmlDocument = new XmlDocument();
				xmlDocument.LoadXml(xml);
				string orderName;
				string orderProcess;
				string orderBean;
				string orderInfo;
				OrderXMLBean orderXMLBean;
				int orderID;
				XmlNodeList childNodeList = xmlDocument.DocumentElement.ChildNodes;
				foreach(XmlNode xn in childNodeList){
					XmlElement xe = xn as XmlElement;
					// Text, comment and other non-element children are skipped instead of failing
					// the cast.
					if(xe == null) continue;
					orderID = StringUtil.chgInt(xe.Attributes["id"].Value);
					orderName = StringUtil.chgSpace(xe.Attributes["name"].Value);
					orderProcess = StringUtil.chgSpace(xe.Attributes["process"].Value);
					orderBean = StringUtil.chgSpace(xe.Attributes["bean"].Value);
					orderInfo = StringUtil.chgSpace(xe.Attributes["info"].Value);
					
					orderXMLBean = new OrderXMLBean();
					orderXMLBean.id = orderID;
					orderXMLBean.name = orderName;
					orderXMLBean.process = orderProcess;
					orderXMLBean.bean = orderBean;
					orderXMLBean.info = orderInfo;
					// Each bean is stored twice, under its name string and its int id, so callers
					// can look an order up by either key.
					orderMap.put(orderName,orderXMLBean);
					orderMap.put(orderID,orderXMLBean);
				}
			}catch(Exception ex){
				Debug.Log(ex.Message + "\n" + ex.StackTrace);
				return null;
			}
			
			return orderMap;
		}
	}
}
