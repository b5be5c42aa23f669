namespace Wit
{
  public class WitAsyncConnectArgs
  {
    public bool Success;
    public string Msg;
  }
}
