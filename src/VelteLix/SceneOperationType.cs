namespace VelteLix
{
    // The operationKind values of the scene talk table: what a talk step does.
    public class SceneOperationType
    {
        /// <summary>
        /// These strings must equal the table's operationKind text exactly. Renaming one,
        /// DestoryRole included, breaks the rows that use it.
        /// </summary>
        public const string Use2DTalk = "Use2DTalk";
        public const string Use3DTalk = "Use3DTalk";
        public const string Close2DTalkUI = "Close2DTalkUI";
        public const string Close3DTalkUI = "Close3DTalkUI";
        public const string PlayEffect = "PlayEffect";
        public const string PlayAnimation = "PlayAnimation";
        public const string Rotation = "Rotation";
        public const string CreateRole = "CreateRole";
        public const string DestoryRole = "DestoryRole";
        public const string Move = "Move";
        public const string SetPosition = "SetPosition";
        public const string OnCreateZombie = "OnCreateZombie";
        public const string ChangeRoleTag = "ChangeRoleTag";
        public const string FollowStart = "FollowStart";
        public const string FollowStop = "FollowStop";
    }
}
