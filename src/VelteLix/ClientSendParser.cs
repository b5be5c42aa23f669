/*
 * Parses an order XML into a new HashMap of OrderXMLBean, reading only id, name and info, so
 * process and bean stay unset. Any error returns null.
 */
using System;
using System.Xml;
using UnityEngine;

namespace VelteLix 
{
	public class ClientSendParser
	{
		public ClientSendParser ()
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
				string orderInfo;
				OrderXMLBean orderXMLBean;
				int orderID;
				XmlNodeList childNodeList = xmlDocument.DocumentElement.ChildNodes;
				foreach(XmlNode xn in childNodeList){
					XmlElement xe = xn as XmlElement;
					if(xe == null) continue;
					orderID = StringUtil.chgInt(xe.Attributes["id"].Value);
					orderName = StringUtil.chgSpace(xe.Attributes["name"].Value);
					orderInfo = StringUtil.chgSpace(xe.Attributes["info"].Value);
					
					orderXMLBean = new OrderXMLBean();
					orderXMLBean.id = orderID;
					orderXMLBean.name = orderName;
					orderXMLBean.info = orderInfo;
					// Registered under both the name and the numeric id, so either works as a
					// lookup key.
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
