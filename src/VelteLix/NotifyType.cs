namespace VelteLix
{
    // What a NotifyData reports: a task's progress or end, or an achievement reached.
    public enum NotifyType
    {
        Task,
        Achievement
    }
}
