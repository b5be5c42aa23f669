using System.Net;

namespace Wit
{
  public delegate void WitReceiveCB(int iRead, byte[] pBuffer, EndPoint sEndPoint, WitAsyncReciveArgs pArgs);
}
