/*
 * Protobuf-net message with four strings at tags 3 to 6, kind, uid, selectGun and selectUseItem,
 * each starting empty rather than null.
 */
using ProtoBuf;
namespace VelteLix
{
    [ProtoContractAttribute()]
    public class PVPStatusSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string kind = string.Empty;

        [ProtoMember(4)]
        public string uid = string.Empty;

        [ProtoMember(5)]
        public string selectGun = string.Empty;

        [ProtoMember(6)]
        public string selectUseItem = string.Empty;
    }
}
