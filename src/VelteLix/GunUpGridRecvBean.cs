/*
 * Protobuf-net reply marked with OrderBeanInterface, carrying command, success and message strings
 * with a GunUpGridBean list and a GunListBean list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class GunUpGridRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public List<GunUpGridBean> gunUpGridList;
        [ProtoMember(5)]
        public List<GunListBean> gunList;
    }
}
