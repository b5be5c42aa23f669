using ProtoBuf;

namespace VelteLix
{
    // What skill_query returns about a player: the gun, the outfit and the three skills that
    // RoleModule's buttons (wuqi, zhuangbei, skillOne..skillThree) show.
    [ProtoContract]
    public class SkillNewBean
    {
        [ProtoMember(1)]
        public string wuqi;
        [ProtoMember(2)]
        public string zhuangbei;
        [ProtoMember(3)]
        public string skillOne;
        [ProtoMember(4)]
        public string skillTwo;
        [ProtoMember(5)]
        public string skillThree;
    }
}
