using System;
using System.Xml;
using System.Collections;
using UnityEngine;

namespace VelteLix
{
	public class BarrierParser
	{
		/// <summary>
		/// Set by parserBarrier before parsing starts, because findGoodsID reads it.
		/// </summary>
		private ArrayList _goodsKeyList;
		public BarrierParser ()
		{
		}
		
		public BarrierBean parserBarrier(string xml){
			BarrierBean barrierBean = null;
			try{
				_goodsKeyList = GameData.shopGoodsListXMLMap.getKeyList();
				barrierBean = new BarrierBean();
				parserWave(barrierBean,barrierBean.waveList,xml);
			}catch(Exception ex){
				Debug.Log(ex.Message + "\n" + ex.StackTrace);
			}
			
			return barrierBean;
		}
		
		private void parserWave(BarrierBean barrierBean,ArrayList waveList,string xml){
			BarrierWaveBean barrierWaveBean;
			ArrayList groupList;
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(xml);
			XmlNodeList childNodeList = xmlDocument.DocumentElement.ChildNodes;
			// Looping with XmlElement as the type means a comment or text node throws, which ends
			// parsing through the catch in parserBarrier.
			foreach(XmlElement xe in childNodeList){
				foreach(XmlElement ogre in xe){
					barrierWaveBean = new BarrierWaveBean();
					groupList = barrierWaveBean.groupList;
					if(ogre.Name.ToLower() == "wave"){
						waveList.Add(barrierWaveBean);
						// If the delay attribute is missing, Attributes returns null and this line
						// throws.
						barrierWaveBean.delay = StringUtil.chgFloat(StringUtil.chgSpace(ogre.Attributes["delay"].Value));
						parserGroup(barrierBean,groupList,ogre.ChildNodes);
					}  
				}
			}
		}
		
		private void parserGroup(BarrierBean barrierBean, ArrayList groupList,XmlNodeList ogreXML){
			BarrierGroupBean barrierGroupBean;
			string groupName;
			int count;
			float outDelay;
			foreach(XmlElement item in ogreXML){
				barrierGroupBean = new BarrierGroupBean();
				groupList.Add(barrierGroupBean);
				groupName = StringUtil.chgSpace(item.Attributes["name"].Value);
				count = StringUtil.chgInt(StringUtil.chgSpace(item.Attributes["count"].Value));
				outDelay = StringUtil.chgFloat(StringUtil.chgSpace(item.Attributes["outDelay"].Value));
				barrierGroupBean.name = groupName;
				barrierGroupBean.count = count;
				barrierGroupBean.outDelay = outDelay;
				barrierGroupBean.goodsID = findGoodsID(groupName);
				barrierBean.roleLibraryMap.put(groupName,"Y");
				Debug.Log(groupName + " " + count + " " + outDelay);
			}
		}
		
		/// <summary>
		/// Returns the goodsID of the first "ShiBing" entry whose libName matches, or an empty
		/// string if none matches.
		/// </summary>
		private string findGoodsID(string libName){
			ShopGoodsListBean shopGoodsListBean;
			for(int i=0;i<_goodsKeyList.Count;i++){
				shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(_goodsKeyList[i]);
				if(shopGoodsListBean == null){
					continue;
				} else {
					if(shopGoodsListBean.goodsKind == "ShiBing" && shopGoodsListBean.libName == libName){
						return shopGoodsListBean.goodsID;
					}
				}
			}
			return string.Empty;
		}
	}
}
