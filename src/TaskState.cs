/// <summary>
/// Progress of a map task, achievement or daily task; saved by name in PlayerData.xml. A new record
/// starts as NotAchieved.
/// </summary>
public enum TaskState
{
    NotAchieved,
    Active,
    Running,
    Finished,
}
