/*
 * Protobuf-net message carrying a command, a message id, an integer charge mode, a pet id and a
 * level.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class CultivatePetSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public int chargeMode;

        [ProtoMember(4)]
        public string petId;

        /// <summary>
        /// level is a string here, while AutoStoneCombineSendBean and SetStoneSendBean send level
        /// as an int.
        /// </summary>
        [ProtoMember(5)]
        public string level;
    }
}
