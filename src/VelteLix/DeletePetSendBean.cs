/*
 * Protobuf-net message carrying a command, a message id and an integer pet id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class DeletePetSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        /// <summary>
        /// petID is an int here, while the other pet beans carry it as a string.
        /// </summary>
        [ProtoMember(3)]
        public int petID;
    }
}
