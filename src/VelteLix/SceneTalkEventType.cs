namespace VelteLix
{
    // The touchOffCondition values of the scene talk table: the event that starts a talk step.
    public class SceneTalkEventType
    {
        public const string BattleAweak = "BattleAweak";
        public const string BattleStart = "BattleStart";
        public const string BattleFinished = "BattleFinished";
        public const string OnCreateZombie = "OnCreateZombie";
        public const string TouchClick = "TouchClick";
        public const string Tick = "Tick";
        public const string CompleteGoNext = "CompleteGoNext";
    }
}
