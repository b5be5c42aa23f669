namespace Wit
{
  public delegate void WitSendCB(int iSent);
}
