namespace Wit
{
  public delegate void WitAcceptCB(WitSocket pSocket, WitAsyncAcceptArgs pArgs);
}
