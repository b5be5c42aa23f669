/*
 * Protobuf-net reply marked with OrderBeanInterface, carrying command, success, message and
 * handler strings, a TowerLevelUpBean list, one TowerLUTimeUpBean, an integer father index and a
 * tower id.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class TowerRecvBean : OrderBeanInterface
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string success;
		[ProtoMember(3)]
		public string msg;
		[ProtoMember(4)]
		public string handler;
		[ProtoMember(5)]
		public List<TowerLevelUpBean> towerLevelUpList;
		[ProtoMember(6)]
		public TowerLUTimeUpBean towerLUTimeUpBean;
		[ProtoMember(7)]
		public int fatherIndex;
		[ProtoMember(8)]
		public string towerId;
	}
}
