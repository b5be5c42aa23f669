/*
 * Protobuf message for a gem entry; fields are matched on the wire by their ProtoMember numbers,
 * so those numbers must stay fixed while names may change.
 */
using ProtoBuf;

namespace VelteLix
{
	/// <summary>
	/// 宝石str表数据
	/// </summary>
	[ProtoContract]
	public class GemListBean
	{
		[ProtoMember(1)]
		public string ID;//数据库ID

		[ProtoMember(2)]
		public string gemID;//唯一id

		[ProtoMember(3)]
		public string baoShi;//宝石名称

		[ProtoMember(4)]
		public int baoShiLevel;//宝石等级

		[ProtoMember(5)]
		public int gemPropety;//属性加成

		[ProtoMember(6)]
		public int inlayMoney;//镶嵌费用

		[ProtoMember(7)]
		public string icon;

		[ProtoMember(8)]
		public int isNope;//判断是否镶嵌1否2是

		[ProtoMember(9)]
		public int count;

		[ProtoMember(10)]
		public string gemInfo;

		[ProtoMember(11)]
		public string proName;//属性名称
	}
}
