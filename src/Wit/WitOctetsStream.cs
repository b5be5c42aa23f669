using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace Wit
{
  // A growable byte stream. Numbers go in network byte order (big endian), floats as their
  // IEEE 754 bits, bools as one byte, strings as a uint byte count followed by UTF-8 bytes.
  // Writes append at the end; reads move a cursor from the start.
  public class WitOctetsStream
  {
    private byte[] m_pData = null;
    private int m_iSize = 0;
    private int m_iPos = 0;

    public WitOctetsStream()
    {
      m_pData = new byte[64];
    }

    // A stream to read what a socket received: the first iSize bytes of pData.
    public WitOctetsStream(byte[] pData, int iSize)
    {
      if (iSize < 0 || iSize > pData.Length) { throw new ArgumentOutOfRangeException("iSize"); }
      m_pData = new byte[Math.Max(iSize, 64)];
      Array.Copy(pData, m_pData, iSize);
      m_iSize = iSize;
    }

    public int Size { get { return m_iSize; } }
    public int Position { get { return m_iPos; } }

    public byte[] ToArray()
    {
      byte[] pRet = new byte[m_iSize];
      Array.Copy(m_pData, pRet, m_iSize);
      return pRet;
    }

    #region Write

    public WitOctetsStream Write(uint iValue)
    {
      BinaryPrimitives.WriteUInt32BigEndian(Reserve(4), iValue);
      return this;
    }

    public WitOctetsStream Write(byte iValue)
    {
      Reserve(1)[0] = iValue;
      return this;
    }

    public WitOctetsStream Write(int iValue)
    {
      BinaryPrimitives.WriteInt32BigEndian(Reserve(4), iValue);
      return this;
    }

    public WitOctetsStream Write(float fValue)
    {
      BinaryPrimitives.WriteInt32BigEndian(Reserve(4), BitConverter.SingleToInt32Bits(fValue));
      return this;
    }

    public WitOctetsStream Write(ushort iValue)
    {
      BinaryPrimitives.WriteUInt16BigEndian(Reserve(2), iValue);
      return this;
    }

    public WitOctetsStream Write(string sValue)
    {
      byte[] pBytes = Encoding.UTF8.GetBytes(sValue ?? string.Empty);
      Write((uint)pBytes.Length);
      pBytes.CopyTo(Reserve(pBytes.Length));
      return this;
    }

    public WitOctetsStream Write(bool bValue)
    {
      Reserve(1)[0] = (byte)(bValue ? 1 : 0);
      return this;
    }

    public WitOctetsStream Write(WitMarshal pData)
    {
      return pData.Marshal(this);
    }

    #endregion


    #region Read

    public WitOctetsStream Read(ref uint iValue)
    {
      iValue = BinaryPrimitives.ReadUInt32BigEndian(Take(4));
      return this;
    }

    public WitOctetsStream Read(ref byte iValue)
    {
      iValue = Take(1)[0];
      return this;
    }

    public WitOctetsStream Read(ref int iValue)
    {
      iValue = BinaryPrimitives.ReadInt32BigEndian(Take(4));
      return this;
    }

    public WitOctetsStream Read(ref float fValue)
    {
      fValue = BitConverter.Int32BitsToSingle(BinaryPrimitives.ReadInt32BigEndian(Take(4)));
      return this;
    }

    public WitOctetsStream Read(ref ushort iValue)
    {
      iValue = BinaryPrimitives.ReadUInt16BigEndian(Take(2));
      return this;
    }

    public WitOctetsStream Read(ref string sValue)
    {
      uint iLen = 0;
      Read(ref iLen);
      if (iLen > (uint)(m_iSize - m_iPos)) { throw new EndOfStreamException("[WitOctetsStream] string of " + iLen + " bytes past the end"); }
      sValue = Encoding.UTF8.GetString(Take((int)iLen));
      return this;
    }

    public WitOctetsStream Read(ref bool bValue)
    {
      bValue = (Take(1)[0] != 0);
      return this;
    }

    // Fills pData in place, so a nested structure must exist before it is read.
    public WitOctetsStream Read(WitMarshal pData)
    {
      return pData.Unmarshal(this);
    }

    #endregion


    // Grows the buffer and hands back the iCount bytes appended at the end.
    private Span<byte> Reserve(int iCount)
    {
      if (m_iSize + iCount > m_pData.Length)
      {
        Array.Resize(ref m_pData, Math.Max(m_pData.Length * 2, m_iSize + iCount));
      }
      Span<byte> pRet = new Span<byte>(m_pData, m_iSize, iCount);
      m_iSize += iCount;
      return pRet;
    }

    // Hands back the next iCount unread bytes and moves past them.
    private ReadOnlySpan<byte> Take(int iCount)
    {
      if (iCount > m_iSize - m_iPos) { throw new EndOfStreamException("[WitOctetsStream] read of " + iCount + " bytes past the end"); }
      ReadOnlySpan<byte> pRet = new ReadOnlySpan<byte>(m_pData, m_iPos, iCount);
      m_iPos += iCount;
      return pRet;
    }
  }
}
