/*
 * Protobuf-net mail message with a title, body text in data, and a recv list of strings that
 * starts null.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class SendMailSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string title;

        [ProtoMember(4)]
        public string data;

        [ProtoMember(5)]
        public List<string> recv;
    }
}
