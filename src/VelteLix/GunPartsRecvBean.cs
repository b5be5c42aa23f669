/*
 * Protobuf-net reply marked with OrderBeanInterface, carrying command, success and message
 * strings, a GunPartsBean list, four GunEleListBean lists, a GunUpGridBean list and a type string.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class GunPartsRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public List<GunPartsBean> gunPartsList;
        [ProtoMember(5)]
        public List<GunEleListBean> fireEleList;
        [ProtoMember(6)]
        public List<GunEleListBean> cartridgeEleList;
        [ProtoMember(7)]
        public List<GunEleListBean> shotCameraEleList;
        [ProtoMember(8)]
        public List<GunEleListBean> gunPipeEleList;
        [ProtoMember(9)]
        public List<GunUpGridBean> gunUpGridList;
		/// <summary>
		/// Each ProtoMember number must match the one the peer uses, or the field decodes as
		/// missing; type comes last at tag 10.
		/// </summary>
		[ProtoMember(10)]
		public string type;
    }
}
