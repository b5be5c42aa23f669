using ProtoBuf;

namespace VelteLix
{
	/// <summary>
	/// 防具
	/// </summary>
	[ProtoContract]
	public class DefenseListBean
	{
		/// <summary>
		/// ProtoMember numbers are the wire field tags. Changing or reusing one breaks messages
		/// with the other side.
		/// </summary>
		[ProtoMember(1)]
		public string ID;//数据库ID

		[ProtoMember(2)]
		public string defID;

		[ProtoMember(3)]
		public string defName;//铠甲名字

		[ProtoMember(4)]
		public int defType;//铠甲类型

		[ProtoMember(5)]
		public string defPartName;//铠甲部位

		[ProtoMember(6)]
		public int defLevel;//铠甲等级

		[ProtoMember(7)]
		public int exp;//当前经验

		[ProtoMember(8)]
		public int expNext;//下一级经验上限

		[ProtoMember(9)]
		public string propetyName;//属性类型名

		[ProtoMember(10)]
		public int propety;//总属性值

		[ProtoMember(11)]
		public int propetyNext;//新属性值

		[ProtoMember(12)]
		public int openClass;//开通阶数

		[ProtoMember(13)]
		public string eleType;//元素类型（吸收元素）

		/// <summary>
		/// The opposite encoding to GemListBean.isNope, where 1 means no.
		/// </summary>
		[ProtoMember(14)]
		public int isNope;//能否进行能升级的操作1是2否
	}
}
