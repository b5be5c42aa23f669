using System;
using System.Net;
using System.Net.Sockets;

namespace Wit
{
  public class WitIpAddress
  {
    private IPAddress m_sAddress = null;
    private int m_iPort = 0;

    // "*" means every local address; otherwise a dotted address or a host name.
    public WitIpAddress(string sHost, int iPort)
    {
      m_iPort = iPort;

      // A null or empty host also binds to every local address. A literal IPv6 address passes
      // TryParse and is kept as it is.
      if (string.IsNullOrEmpty(sHost) || sHost == "*") { m_sAddress = IPAddress.Any; }
      else if (IPAddress.TryParse(sHost, out m_sAddress) == false)
      {
        // The DNS lookup blocks, and it throws for an unknown host. The first IPv4 result wins,
        // and a host with only IPv6 addresses ends in the ArgumentException.
        foreach (IPAddress sAddr in Dns.GetHostAddresses(sHost))
        {
          if (sAddr.AddressFamily == AddressFamily.InterNetwork) { m_sAddress = sAddr; break; }
        }
        if (m_sAddress == null) { throw new ArgumentException("[WitIpAddress] no IPv4 address for " + sHost); }
      }
    }

    public IPEndPoint GetEP()
    {
      return new IPEndPoint(m_sAddress, m_iPort);
    }
  }
}
