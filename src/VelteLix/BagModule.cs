/*
 * Singleton view over GameData.mainRole.bagItemsList. getItemList filters the entries by kind,
 * sub-kind and goods id, and putItem, contains and getItemCount are built on that filter. putItem
 * either adds an entry with count 1 or increments the first match. Nothing here removes an entry
 * or lowers a count. BagItemBean is the protobuf-serialised entry.
 */
namespace VelteLix
{
	using UnityEngine;
	using ProtoBuf;
	using System.Collections.Generic;
	
	public class BagModule : ModuleInterfaceNGUI
	{
		private static BagModule _instance;
		public BagModule()
		{
			init();
		}
		public static BagModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new BagModule();
				}
				return _instance;
			}
		}
		
		private void init()
		{

		}
		
		public override void show()
		{
		}

		public override void hide()
		{
		}
		
		public List<BagItemBean> getAllItemList()
		{
			return GameData.mainRole.bagItemsList;
		}

		/// <summary>
		/// Each filter is normalised with StringUtil.chgSpace. An empty filter accepts any value,
		/// so getItemList("", "", "") returns every non-null entry. The returned list is new but
		/// holds the same bean objects, so changing one changes the bag.
		/// </summary>
		public List<BagItemBean> getItemList(string allKind, string subKind, string goodsID)
		{
			List<BagItemBean> result = new List<BagItemBean>();
			
			BagItemBean bean = null;
			
			allKind = StringUtil.chgSpace(allKind);
			subKind = StringUtil.chgSpace(subKind);
			goodsID = StringUtil.chgSpace(goodsID);
			
			bool kindMatches, subKindMatches, idMatches;
			int max = GameData.mainRole.bagItemsList.Count;
			for(int i = 0; i < max; i++)
			{
				bean = GameData.mainRole.bagItemsList[i];
				if(bean == null)
				{
					continue;
				}
				kindMatches = false;
				subKindMatches = false;
				idMatches = false;
				
				if(allKind == string.Empty || allKind == bean.allKind)
				{
					kindMatches = true;
				}

				if(subKind == string.Empty || subKind == bean.subKind)
				{
					subKindMatches = true;
				}

				if(goodsID == string.Empty || goodsID == bean.goodsID)
				{
					idMatches = true;
				}

				if(kindMatches == true && subKindMatches == true && idMatches == true)
				{
					result.Add(bean);
				}
			}
			
			return result;
		}
		
		public bool putItem(string allKind, string subKind, string goodsID)
		{
			List<BagItemBean> list;
			BagItemBean bean;
			allKind = StringUtil.chgSpace(allKind);
			subKind = StringUtil.chgSpace(subKind);
			goodsID = StringUtil.chgSpace(goodsID);
			// All three keys are required when adding, unlike the filter, where empty means any.
			if(allKind == string.Empty || subKind == string.Empty || goodsID == string.Empty)
			{
				Debug.Log("data is null,  " + "allKind:" + allKind + " subKind:" + subKind + " goodsID:" + goodsID);
				return false;
			}
			
			list = getItemList(allKind, subKind, goodsID);
			if(list == null)
			{
				return false;
			}
			// Example: putItem("a","b","x") on a bag without that triple adds {a, b, x, count 1},
			// and a second call finds it and raises count to 2. If duplicates exist, only the
			// first match is incremented.
			if(list.Count == 0)
			{
				bean = new BagItemBean();
				bean.allKind = allKind;
				bean.subKind = subKind;
				bean.goodsID = goodsID;
				bean.count = 1;
				
				GameData.mainRole.bagItemsList.Add(bean);
			}
			else
			{
				bean = list[0];
				bean.count ++;
			}
			return true;
		}
		
		public bool contains(string goodsID)
		{
			List<BagItemBean> list = getItemList(string.Empty, string.Empty, goodsID);
			if(list == null)
			{
				return false;
			}
			if(list.Count == 0)
			{
				return false;
			}
			return true;
		}
		
		public int getItemCount(string goodsID)
		{
			List<BagItemBean> list = getItemList(string.Empty, string.Empty, goodsID);
			if(list == null)
			{
				return 0;
			}
			if(list.Count == 0)
			{
				return 0;
			}

			// Only the first entry with this goods id is counted, even when entries of other kinds
			// share the id.
			return list[0].count;
		}
	}
	
	/// <summary>
	/// Members 1 to 4 are the protobuf field numbers; renumbering them breaks reading data written
	/// with the old numbers.
	/// </summary>
	[ProtoContract]
	public class BagItemBean
	{
		[ProtoMember(1)]
		public string allKind = string.Empty;
		[ProtoMember(2)]
		public string subKind = string.Empty;
		[ProtoMember(3)]
		public string goodsID = string.Empty;
		
		[ProtoMember(4)]
		public int count = 0;

		public BagItemBean()
		{
		}
		
	}
}
