/*
 * Protobuf-net reply marked with OrderBeanInterface, carrying command, success and message
 * strings, a type, four GunEleListBean lists (defense, life, move, dodge) and a queryEleListType
 * string.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class DefenseRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string type;
        /// <summary>
        /// None of these lists is initialized, so a list absent from the encoded reply stays null
        /// after deserialization.
        /// </summary>
        [ProtoMember(5)]
        public List<GunEleListBean> defenseEleList;
        [ProtoMember(6)]
        public List<GunEleListBean> lifeEleList;
        [ProtoMember(7)]
        public List<GunEleListBean> moveEleList;
        [ProtoMember(8)]
        public List<GunEleListBean> dodgeEleList;
        /// <summary>
        /// queryEleListType is a separate string from type at tag 4; the two are decoded
        /// independently.
        /// </summary>
        [ProtoMember(9)]
        public string queryEleListType;
    }
}
