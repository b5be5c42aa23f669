using ProtoBuf;

namespace VelteLix
{
    // A skill taken into battle: its name and level (from the server), and in the battle its
    // button, its running module and when the button was last touched.
    [ProtoContract]
    public class FightSkillBean
    {
        [ProtoMember(1)]
        public string skillName = string.Empty;
        [ProtoMember(2)]
        public int level;

        public UIImageButton skillButton;
        public SkillModule skillModule;
        public float touchButtonTime;
    }
}
