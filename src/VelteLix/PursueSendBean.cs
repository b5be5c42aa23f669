/*
 * Protobuf-net message of seventeen tagged members. It holds uids and names for the sender, the
 * pursuer and the owner, plus an id and title, int money, time, type and receive count, a long
 * entrustTime, a kind and a bool isWin. Tag numbers, not field names, identify members on the
 * wire, so renumbering breaks decoding on the other side.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class PursueSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string uid = string.Empty;

        [ProtoMember(4)]
        public string nickName;

        [ProtoMember(5)]
        public string pursueUid;

        [ProtoMember(6)]
        public string pursueName;

        [ProtoMember(7)]
        public string ownerUid;

        [ProtoMember(8)]
        public string ownerName;

        [ProtoMember(9)]
        public string pursueId;

        [ProtoMember(10)]
        public string pursueTitle;

        [ProtoMember(11)]
        public int pursueMoney;

        [ProtoMember(12)]
        public int pursueTime;

        /// <summary>
        /// entrustTime is the only long field here, so it alone can carry values beyond the int
        /// range.
        /// </summary>
        [ProtoMember(13)]
        public long entrustTime;

        [ProtoMember(14)]
        public int pursueType;

        [ProtoMember(15)]
        public int receiveCount;

        [ProtoMember(16)]
        public string kind;

        [ProtoMember(17)]
        public bool isWin;
    }
}
