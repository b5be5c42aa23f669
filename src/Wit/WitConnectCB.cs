namespace Wit
{
  public delegate void WitConnectCB(WitAsyncConnectArgs pArgs);
}
