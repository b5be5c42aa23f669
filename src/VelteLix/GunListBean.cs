/*
 * Protobuf message for one gun's stats, attack, speed, range, accuracy and star rating, under wire
 * tags 1 to 7.
 */
using ProtoBuf;

namespace VelteLix
{
	/// <summary>
	/// 防守列表
	/// </summary>
	[ProtoContract]
	public class GunListBean
	{
		[ProtoMember(1)]
		public string gunId;

		[ProtoMember(2)]
		public int attack;//攻击力

		[ProtoMember(3)]
		public int speed;//速度

		[ProtoMember(4)]
		public int volume;//射程

		[ProtoMember(5)]
		public int accurate;//命中率

		[ProtoMember(6)]
		public string effect;

		[ProtoMember(7)]
		public int startCount;//星级
	}
}
