using ProtoBuf;

namespace VelteLix
{
    // One friend of a friend_list page.
    [ProtoContract]
    public class FriendDataBean
    {
        /// <summary>
        /// Member numbers identify each field on the wire, so renumbering breaks decoding.
        /// </summary>
        [ProtoMember(1)]
        public string uid;
        [ProtoMember(2)]
        public string screenName;
        [ProtoMember(3)]
        public string sign;
        [ProtoMember(4)]
        public int level;
        [ProtoMember(5)]
        public string roleKind;
    }
}
