using System.Net;

namespace Wit
{
  public class WitAsyncAcceptArgs
  {
    public string Address;
    public EndPoint EndPoint;
  }
}
