namespace VelteLix
{
    // One stat line of the hero skill window: its name, base value and level bonus, as shown.
    public class SkillUIValueBean
    {
        public string skillProName;
        public string baseProValue;
        public string proAddVaule;
    }
}
