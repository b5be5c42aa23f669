namespace VelteLix
{
    // A role taking part in a PvP duel; roleType is its key in the role table.
    public class PVPRoleBean
    {
        public string roleType;
    }
}
