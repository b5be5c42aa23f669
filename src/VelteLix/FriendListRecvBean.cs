/*
 * Protobuf-net reply marked with OrderBeanInterface, carrying one page of FriendDataBean entries
 * together with its kind, page number and page count.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class FriendListRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        /// <summary>
        /// This reply carries its text under tag 3 as error, where the other replies use msg.
        /// </summary>
        [ProtoMember(3)]
        public string error;
        [ProtoMember(4)]
        public string kind;
        [ProtoMember(5)]
        public int page;
        [ProtoMember(6)]
        public int pageCount;

        [ProtoMember(7)]
        public List<FriendDataBean> list;
    }
}
