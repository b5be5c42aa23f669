namespace VelteLix
{
    // A row of the role table, keyed by library name.
    public class RoleXMLBean
    {
        public string icon = string.Empty;
        public float hp;
        public float speed;
        public bool isFly;
        public bool isMagicUseless;
        public string deadEffect = string.Empty;
        public string deadBoomLibName = string.Empty;
        public bool deadHide;
    }
}
