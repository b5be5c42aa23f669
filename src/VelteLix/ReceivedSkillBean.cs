namespace VelteLix
{
    // A skill acting on a role: the module that runs it, and since when and for how long.
    public class ReceivedSkillBean
    {
        public string skillName;
        public string baseSkillName;
        public SkillModule skillModule;
        public float startTime;
        public float delayTime;
    }
}
