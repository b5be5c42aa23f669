namespace VelteLix
{
    // One step of a scene's talk script (sceneTalkXMLMap holds a list per scene). Steps with the
    // same talkStep run together; operationKind says what the step does and touchOffCondition
    // what starts it. The other fields are the operation's arguments; IDs are scene-talk role IDs.
    public class SceneTalkXMLBean
    {
        public int talkStep;
        public string operationKind = string.Empty;
        public string touchOffCondition = string.Empty;
        public string roleID = string.Empty;
        public float waitTime;

        // talk
        public string chatMessage = string.Empty;
        public string chatAniName = string.Empty;

        // animation, turning, moving, placing
        public string aniName = string.Empty;
        public bool aniLoop;
        public string turnToRoleID = string.Empty;
        public string moveTargetID = string.Empty;
        public string setPosTargetID = string.Empty;

        // creating a role
        public string createRoleLibPath = string.Empty;
        public string createRoleID = string.Empty;
        public int createRoleXMLCharID;
        public int createRoleHP;
        public string createRolePosTargetID = string.Empty;

        // zombies and tags
        public string FindZombieTargetID = string.Empty;
        public string FindZombieNewID = string.Empty;
        public string changeTag = string.Empty;

        // following
        public string followID = string.Empty;
        public string followNearID = string.Empty;
        public string followSkill = string.Empty;
        public int followSkillLevel;
        public float followSkillCDTime;

        // effect and sound
        public string effectLibPath = string.Empty;
        public float effectPlayTime;
        public string soundLibPath = string.Empty;
    }
}
