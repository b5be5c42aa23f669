/// <summary>
/// State of a day button: Normal, HasReward or Cilcked.
/// </summary>
public enum DayBtnState
{
    Normal,
    HasReward,
    Cilcked
}
