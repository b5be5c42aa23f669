namespace Wit
{
  // Two floats, sent in fixed point (hundredths) like WitVector3.
  public class WitVector2 : WitMarshalData
  {
    public float m_fX;
    public float m_fY;

    public WitVector2(float fX = 0, float fY = 0)
    {
      m_fX = fX;
      m_fY = fY;
    }

    public override WitMarshalData Clone()
    {
      return new WitVector2();
    }

    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
      // The cast truncates toward zero: 1.239 is sent as 123 and read back as 1.23, and -0.005
      // becomes 0.
      rhsOS.Write((int)(m_fX * 100));
      rhsOS.Write((int)(m_fY * 100));
      return rhsOS;
    }

    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
      int re0 = 0;
      int re1 = 0;
      // The read order must match Marshal, X first and then Y.
      rhsOS.Read(ref re0);
      rhsOS.Read(ref re1);
      m_fX = re0 * 0.01f;
      m_fY = re1 * 0.01f;
      return rhsOS;
    }
  }
}
