using ProtoBuf;

namespace VelteLix
{
    // A hero the player owns; heroKind matches SkillXMLBean.heroKind.
    [ProtoContract]
    public class HeroBean
    {
        [ProtoMember(1)]
        public string heroKind;
    }
}
