using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    // The mail of one kind, each row mailId#fromUid#fromName#title#content#time#read.
    [ProtoContract]
    public class MailListRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        /// <summary>
        /// The tab the list belongs to ("personal", "system" or "report"). MailModule keys its
        /// stored lists by it.
        /// </summary>
        [ProtoMember(4)]
        public string kind;
        [ProtoMember(5)]
        public List<string> mailList;
    }
}
