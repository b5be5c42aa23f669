namespace Wit
{
  // A message; its id tells the peer which layout follows.
  public abstract class WitProtocol : WitMarshal
  {
    private readonly uint m_iProtocolId;

    protected WitProtocol(uint iProtocolId)
    {
      m_iProtocolId = iProtocolId;
    }

    public uint ProtocolId { get { return m_iProtocolId; } }

    public abstract WitProtocol Clone();
  }
}
