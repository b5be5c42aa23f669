/*
 * Protobuf-net reply marked with OrderBeanInterface, carrying command, success and message
 * strings, a GunListBean list, an integer openUpGrid and a DefenseListBean list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class WonderLabRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public List<GunListBean> gunList;
        [ProtoMember(5)]
        public int openUpGrid;
        [ProtoMember(6)]
        public List<DefenseListBean> defenseList;
    }
}
