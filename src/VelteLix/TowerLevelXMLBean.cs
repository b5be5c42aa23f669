namespace VelteLix
{
    // One level of a tower (TowerParser), keyed by name + "_" + two-digit level.
    public class TowerLevelXMLBean
    {
        public string name;
        public int level;
        public int money;
        public string towerLibName;
        public string roleLibName;
        public string info;
    }
}
