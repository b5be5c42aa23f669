/*
 * Protobuf-net reply marked with OrderBeanInterface, holding command, success and message strings,
 * a DefenseListBean list, a GunEleListBean list and a gun part type string.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class DefStreRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        /// <summary>
        /// success is carried as a string, not a bool.
        /// </summary>
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public List<DefenseListBean> defenseList;
        [ProtoMember(5)]
        public List<GunEleListBean> defenseEleList;
        [ProtoMember(6)]
        public string gunPartType;
    }
}
