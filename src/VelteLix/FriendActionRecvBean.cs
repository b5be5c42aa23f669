/*
 * Protobuf-net reply marked with OrderBeanInterface, carrying command, success and message strings
 * plus a list kind, an action kind and the target uid.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class FriendActionRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string list_kind;
        [ProtoMember(5)]
        public string act_kind;
        [ProtoMember(6)]
        public string targetUid;
    }
}
