using ProtoBuf;

namespace VelteLix
{
    // What skill_query returns about a player: the gun (wuqi) that RoleModule shows.
    [ProtoContract]
    public class SkillNewBean
    {
        [ProtoMember(1)]
        public string wuqi;
    }
}
