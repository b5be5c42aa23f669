/*
 * Reads 2D scene layout XML into Scene2DBuildingBean objects holding lists of Scene2DLibBean
 * placements. parserBuildingXML takes XML text with many named buildings and registers each one in
 * GameData.scene2DBuildingMap. parserSceneXML loads one scene from resources and returns it
 * without registering it, and it also reads a walkable grid of points. Both read the same eleven
 * attributes for each placement element.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace VelteLix {

  public class Scene2DBuildingXMLParser
  {
  	 	public Scene2DBuildingXMLParser ()
  	 	{
  	 	}
  	 	
  	 	public static void parserBuildingXML(string xml){
  			try{
  				Scene2DLibBean slb = null;
  				Scene2DBuildingBean sdb = null;
	  		  	XmlDocument xmlDoc = new XmlDocument();
	  		  	xmlDoc.LoadXml(xml);
	  		  	
  				string name;
				XmlNodeList childNodeList = xmlDoc.DocumentElement.ChildNodes;
			  	// The foreach casts every child to XmlElement, so a comment or text node throws.
			  	// The catch then logs the XML and stops, leaving the buildings already read in the
			  	// map.
			  	foreach(XmlElement parent in childNodeList){
			  		name = StringUtil.chgSpace(parent.Attributes["name"].Value);
			  		sdb = new Scene2DBuildingBean();
			  		sdb.name = name;
			  		// The building is registered before its children are read. A failure partway
			  		// through leaves it in the map with only the placements read so far.
			  		GameData.scene2DBuildingMap.put(name,sdb);
			  		
				  	foreach (XmlElement child in parent) {
					  	slb = new Scene2DLibBean();
					  	sdb.list.Add(slb);
					  	
						slb.name = StringUtil.chgSpace(child.Attributes["name"].Value);
						slb.x = StringUtil.chgFloat(child.Attributes["x"].Value);
						slb.y = StringUtil.chgFloat(child.Attributes["y"].Value);
						slb.layer = StringUtil.chgInt(child.Attributes["layer"].Value);
						slb.lx = StringUtil.chgFloat(child.Attributes["lx"].Value);
						slb.ly = StringUtil.chgFloat(child.Attributes["ly"].Value);
						slb.rx = StringUtil.chgFloat(child.Attributes["rx"].Value);
						slb.ry = StringUtil.chgFloat(child.Attributes["ry"].Value);
						slb.w = StringUtil.chgFloat(child.Attributes["w"].Value);
						slb.h = StringUtil.chgFloat(child.Attributes["h"].Value);
						slb.path = StringUtil.chgSpace(child.Attributes["path"].Value);
					}
			  	}
  			}catch(Exception ex){
  				Debug.Log(xml + "\n" +ex.Message + "\n" + ex.StackTrace);
  			}
  	 	}
  	 	
  	 	public static Scene2DBuildingBean parserSceneXML(string sceneName){
  	 		XmlDocument xmlDoc;
  	 		Scene2DLibBean slb = null;
  			Scene2DBuildingBean sdb = null;
  			string xml = string.Empty;
  			try{
				// Concatenation turns the loaded asset into its text. A missing asset gives null,
				// and prefixing string.Empty makes that an empty string, which the check below
				// catches.
				xml = string.Empty + Resources.Load("config/map_editor/library/scene/" + sceneName);
  	 			if(xml == null || xml == string.Empty){
  	 				Debug.Log(sceneName + " xml is null");
  	 				return sdb;
  	 			}
		  	 	sceneName = StringUtil.chgSpace(sceneName);
		  		sdb = new Scene2DBuildingBean();
		  		sdb.name = sceneName;
		  		sdb.walkableGrid = new System.Collections.Generic.List<Vector2>();
				xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(xml);
			  	XmlNodeList childNodeList = xmlDoc.DocumentElement.ChildNodes;
			 	Vector2 grid;
			 	foreach(XmlElement tag in childNodeList){
			 		// A walkable element holds comma-separated x:y pairs; for example, 3:4,5:6
			 		// becomes the points (3,4) and (5,6). Any other top-level element is treated
			 		// as a group of placement children.
			 		if(tag.Name == "walkable"){
			 			string gridStr = StringUtil.chgSpace(tag.InnerText);
			 			string[] gridArr = gridStr.Split(new char[]{','});
			 			string[] pointArr;
			 			string gridStr2;
			 			
			 			foreach(string pointArrStr in gridArr){
			 				gridStr2 = StringUtil.chgSpace(pointArrStr);
			 				if(gridStr2 == string.Empty){
			 					continue;
			 				}
			 				pointArr = gridStr2.Split(new char[]{':'});
		 					if(pointArr == null || pointArr.Length==0){
		 						continue;
		 					}
		 					grid = Vector2.zero;
		 					grid.x = StringUtil.chgFloat(pointArr[0]);
		 					// Each non-empty entry needs both parts. An entry without a colon has
		 					// no pointArr[1], so this read throws and the whole call returns null.
		 					grid.y = StringUtil.chgFloat(pointArr[1]);
		 					sdb.walkableGrid.Add(grid);
			 			}
			 		} else {
			 			foreach(XmlElement child in tag){
						  	slb = new Scene2DLibBean();
						  	sdb.list.Add(slb);
						  	
							slb.name = StringUtil.chgSpace(child.Attributes["name"].Value);
							slb.x = StringUtil.chgFloat(child.Attributes["x"].Value);
							slb.y = StringUtil.chgFloat(child.Attributes["y"].Value);
							slb.layer = StringUtil.chgInt(child.Attributes["layer"].Value);
							slb.lx = StringUtil.chgFloat(child.Attributes["lx"].Value);
							slb.ly = StringUtil.chgFloat(child.Attributes["ly"].Value);
							slb.rx = StringUtil.chgFloat(child.Attributes["rx"].Value);
							slb.ry = StringUtil.chgFloat(child.Attributes["ry"].Value);
							slb.w = StringUtil.chgFloat(child.Attributes["w"].Value);
							slb.h = StringUtil.chgFloat(child.Attributes["h"].Value);
							slb.path = StringUtil.chgSpace(child.Attributes["path"].Value);
						}
			 		}
			  	}
  			}catch(Exception ex){
  				Debug.Log(xml + "\n" +ex.Message + "\n" + ex.StackTrace);
  				// Unlike parserBuildingXML, a failure here returns null instead of the partly
  				// built scene.
  				return null;
  			}
	  		return sdb;
  	 	}
   	}
}
