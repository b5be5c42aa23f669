/*
 * Protobuf-net message reporting a finished tower fight: money, exp, star, in and dead counts as
 * ints, a barrier id and a list of strings.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class TowerFightCompleteSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public int money;

        [ProtoMember(4)]
        public int exp;

        [ProtoMember(5)]
        public int star;

        [ProtoMember(6)]
        public int inCount;

        [ProtoMember(7)]
        public int deadCount;

        [ProtoMember(8)]
        public string barrierID;
        
        /// <summary>
        /// Initialized to an empty list so callers can add entries without creating it; if it stays
        /// empty, nothing is written for tag 9.
        /// </summary>
        [ProtoMember(9)]
        public List<string> noRunAwayOgre = new List<string>();
    }
}
