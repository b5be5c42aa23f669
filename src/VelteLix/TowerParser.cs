/*
 * Reads tower definitions into TowerLevelXMLBean objects stored in GameData.towerXMLMap. Each
 * tower is a named element with one level child per upgrade. Every tower and role library name met
 * along the way is also recorded in GameData.towerLibraryMap with the value "Y". An error is
 * logged and stops the parse, keeping what was already stored.
 */
using System;
using System.Xml;
using UnityEngine;

namespace VelteLix {
	public class TowerParser
	{
		public TowerParser ()
		{
		}
		/**
		 * 解析塔的信息
		 * <tower name="CP_Tower" >
		 * 	<level level="1" money="150" towerLibName="YBFS" roleLibName="YBFS_OG" info="描述信息"/>
		 * 	<level level="2" money="200" towerLibName="YBFS_Lv1" roleLibName="YBFS_OG_Lv1" info="描述信息"/>
		 * 	<level level="3" money="250" towerLibName="YBFS_Lv2" roleLibName="YBFS_OG_Lv2" info="描述信息"/>
		 * </tower>
		 */
  	 	public void parserTower(string xml){
  			try{
  				TowerLevelXMLBean tlb = null;
	  		  	XmlDocument xmlDocument = new XmlDocument();
	  		  	xmlDocument.LoadXml(xml);
	  		  	string name;
	  		  	XmlNodeList childNodeList = xmlDocument.DocumentElement.ChildNodes;
			  	foreach(XmlElement tower in childNodeList){
					name = StringUtil.chgSpace(tower.Attributes["name"].Value); 
				  	foreach (XmlElement tl in tower) {
				  		tlb = new TowerLevelXMLBean();
				  		tlb.name = name;
				  		tlb.level = StringUtil.chgInt(StringUtil.chgSpace(tl.Attributes["level"].Value));
				  		tlb.money = StringUtil.chgInt(StringUtil.chgSpace(tl.Attributes["money"].Value));
				  		tlb.towerLibName = StringUtil.chgSpace(tl.Attributes["towerLibName"].Value);
				  		tlb.roleLibName = StringUtil.chgSpace(tl.Attributes["roleLibName"].Value);
				  		tlb.info = StringUtil.chgSpace(tl.Attributes["info"].Value);
				  		// The map is used as a set of library names. A name shared by several
				  		// levels is simply put again with the same value.
				  		GameData.towerLibraryMap.put(tlb.towerLibName,"Y");
				  		GameData.towerLibraryMap.put(tlb.roleLibName,"Y");
				  		
				  		// The key is the tower name, an underscore, and the level passed through
				  		// StringUtil.zeroPadding with width 2. In the sample, each of the three
				  		// CP_Tower levels gets its own entry.
				  		GameData.towerXMLMap.put(
				  				name + "_" + StringUtil.zeroPadding(tlb.level + string.Empty,2),
				  				tlb);
					}
			  	}
  			}catch(Exception ex){
  				Debug.Log(ex.Message + "\n" + ex.StackTrace);
  			}
  	 	} 	 	
   	}
}
