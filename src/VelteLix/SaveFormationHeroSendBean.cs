/*
 * Protobuf-net message carrying a command, a message id, an isAttack flag and a list of pet ids.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class SaveFormationHeroSendBean
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string msgid;
		/// <summary>
		/// false is the default bool, so it is left off the wire and decodes as false.
		/// </summary>
		[ProtoMember(3)]
		public bool isAttack;
		[ProtoMember(4)]
		public List<string> petList;
    }
}
