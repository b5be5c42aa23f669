/*
 * Protobuf-net reply marked with OrderBeanInterface; tags 1 to 8 match GunPartsRecvBean, followed
 * by a GunListBean list, an unlock flag and an integer gun part type.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class PartStreRecvBean : OrderBeanInterface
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
        /// <summary>
        /// gunList takes tag 9, where GunPartsRecvBean has its GunUpGridBean list, so the two
        /// replies cannot be decoded as each other.
        /// </summary>
        [ProtoMember(9)]
        public List<GunListBean> gunList;
        [ProtoMember(10)]
        public int openUpGride;//这个格子是否新解锁
        /// <summary>
        /// gunPartType is an int here but a string in DefStreRecvBean.
        /// </summary>
        [ProtoMember(11)]
        public int gunPartType;
    }
}
