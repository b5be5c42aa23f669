using ProtoBuf;

namespace VelteLix
{
    // One part of a gun, as gunParts_query and gunParts_Stre return it.
    [ProtoContract]
    public class GunPartsBean
    {
        /// <summary>
        /// These numbers are the protobuf field tags. Changing or reusing one stops the server's
        /// replies from decoding into the right fields.
        /// </summary>
        [ProtoMember(1)]
        public string gunPartName;
        [ProtoMember(2)]
        public int gunPartType;
        [ProtoMember(3)]
        public int gunPartLevel;
        [ProtoMember(4)]
        public int currentExp;
        [ProtoMember(5)]
        public int nextExp;
        [ProtoMember(6)]
        public int currentPro;
        [ProtoMember(7)]
        public int nextLevelPro;
        [ProtoMember(8)]
        public string effect;
    }
}
