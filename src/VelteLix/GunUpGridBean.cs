using ProtoBuf;

namespace VelteLix
{
    // One advancement cell of a gun: tier (gunUpGrideType) and step (gunStart), the four stats
    // with their names, the cost, and isNope 1 on the last step of a tier.
    [ProtoContract]
    public class GunUpGridBean
    {
        [ProtoMember(1)]
        public string ID;
        [ProtoMember(2)]
        public string gunUpGrideName;
        [ProtoMember(3)]
        public int gunUpGrideType;
        [ProtoMember(4)]
        public int gunStart;
        [ProtoMember(5)]
        public string attackName;
        [ProtoMember(6)]
        public int attackPropety;
        [ProtoMember(7)]
        public string speedName;
        [ProtoMember(8)]
        public int speedPropety;
        [ProtoMember(9)]
        public string accurateName;
        [ProtoMember(10)]
        public int accuratePropety;
        [ProtoMember(11)]
        public string volumeName;
        [ProtoMember(12)]
        public int volumePropety;
        [ProtoMember(13)]
        public string effect;
        [ProtoMember(14)]
        public int money;
        [ProtoMember(15)]
        public int isNope;
    }
}
