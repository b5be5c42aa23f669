/*
 * Plain holder tying one pooled selection-list row to its widgets, goods ID and sub-kind.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace VelteLix
{
	public class PVPFightUseItemBean
	{
		public GameObject root;
		
		public UILabel Count;
		public UISprite Icon;
		public UILabel Name;
		public string goodsID ;
		public string subKind ;
		public PVPFightUseItemBean ()
		{
		}
	}
}
