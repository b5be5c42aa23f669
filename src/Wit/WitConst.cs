namespace Wit
{
  public static class WitConst
  {
    // Size of the buffer that one socket receive fills.
    public const int SOCKET_BUFFER = 8192;
  }
}
