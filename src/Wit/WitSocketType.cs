namespace Wit
{
  public enum WitSocketType
  {
    /// <summary>
    /// default(WitSocketType) is TCP.
    /// </summary>
    TCP,
    UDP,
  }
}
