/*
 * Wraps a .NET Socket for TCP and UDP. Each operation runs synchronously when the socket is
 * blocking and through Begin/End asynchronous calls otherwise. Asynchronous completions land in
 * private callbacks, which report to the delegates set through AcceptCB, ConnectCB, SendCB and
 * ReceiveCB. The accept and receive callbacks re-arm themselves, so a single call keeps a loop
 * running. Create, an Init method or the Socket constructor must supply the socket first, since
 * most members dereference it unchecked.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Wit
{
  /// <summary>
  /// Async receive state. ReceiveCallback reads its Buffer and EndPoint and passes this same
  /// instance to the next receive it starts.
  /// </summary>
  public class WitAsyncReciveArgs
  {
    public SocketFlags Flags;
    public byte[] Buffer = new byte[WitConst.SOCKET_BUFFER];
    /// <summary>
    /// For UDP, EndReceiveFrom writes the sender's address into this field by ref, replacing the
    /// initial any-address, port 0 endpoint.
    /// </summary>
    public EndPoint EndPoint = new IPEndPoint(IPAddress.Any, 0);

    /// <summary>
    /// Repeats the field initializers. An object initializer such as { Buffer = pData } replaces
    /// the buffer after this constructor runs.
    /// </summary>
    public WitAsyncReciveArgs()
    {
      Buffer = new byte[WitConst.SOCKET_BUFFER];
      EndPoint = new IPEndPoint(System.Net.IPAddress.Any, 0);
      Flags = SocketFlags.None;
    }
  }

  public sealed class WitSocket
  {
    private Socket m_sSocket = null;
    private WitAcceptCB m_pAcceptCB = null;
    private WitConnectCB m_pConnectCB = null;
    private WitSendCB m_pSendCB = null;
    private WitReceiveCB m_pReceiveCB = null;

    public WitSocket() { }
    public WitSocket(Socket sSocket) { m_sSocket = sSocket; }

    public WitAcceptCB AcceptCB { set { m_pAcceptCB = value; } }
    public WitConnectCB ConnectCB { set { m_pConnectCB = value; } }
    public WitSendCB SendCB { set { m_pSendCB = value; } }
    public WitReceiveCB ReceiveCB { set { m_pReceiveCB = value; } }

    public bool Blocking { get { return m_sSocket.Blocking; } set { m_sSocket.Blocking = value; } }
    public bool NoDelay { get { return m_sSocket.NoDelay; } set { m_sSocket.NoDelay = value; } }
    /// <summary>
    /// Derived only from IsTcp, so any protocol other than TCP reports UDP.
    /// </summary>
    public WitSocketType WitSocketType { get { return (IsTcp ? WitSocketType.TCP : WitSocketType.UDP); } }

    public bool IsValid { get { return (m_sSocket != null); } }
    public bool IsTcp { get { return (m_sSocket.ProtocolType == ProtocolType.Tcp); } }

    #region Socket Basic

    /// <summary>
    /// Callbacks are cleared before closing, so pending operations completed by the close find no
    /// delegate to report to.
    /// </summary>
    public void Close()
    {
      AcceptCB = null;
      ReceiveCB = null;
      ConnectCB = null;
      SendCB = null;
      m_sSocket.Close();
    }

    /// <summary>
    /// Defaults give an IPv4 TCP stream socket. On failure the exception is logged and rethrown,
    /// and m_sSocket keeps its previous value.
    /// </summary>
    public void Create(AddressFamily sAF = AddressFamily.InterNetwork, SocketType socketType = SocketType.Stream, ProtocolType protocolType = ProtocolType.Tcp)
    {
      try { m_sSocket = new Socket(sAF, socketType, protocolType); }
      catch (Exception e) { UnityEngine.Debug.LogException(e); throw; }
    }

    public void Bind(WitIpAddress sAddr)
    {
      try { m_sSocket.Bind(sAddr.GetEP()); }
      catch (Exception e) { UnityEngine.Debug.LogException(e); throw; }
    }

    public void Listen(int iBacklog = int.MaxValue)
    {
      try { m_sSocket.Listen(iBacklog); }
      catch (Exception e) { UnityEngine.Debug.LogException(e); throw; }
    }

    /// <summary>
    /// Blocking mode returns the accepted socket directly. Otherwise this starts an async accept
    /// and returns null, and connections arrive through AcceptCB.
    /// </summary>
    public WitSocket Accept(WitAsyncAcceptArgs pArgs = null)
    {
      if (Blocking == true) { return new WitSocket(m_sSocket.Accept()); }

      if (pArgs != null) { WitDebug.Log(pArgs.Address); }
      m_sSocket.BeginAccept(new AsyncCallback(this.AcceptCallback), pArgs);
      return null;
    }

    /// <summary>
    /// Wraps the accepted socket, copies its remote endpoint into pState and calls AcceptCB. While
    /// the listener is bound it starts the next accept with the same state, so one Accept call
    /// keeps accepting. Any exception is logged and ends the loop.
    /// </summary>
    private void AcceptCallback(IAsyncResult ar)
    {
      WitAsyncAcceptArgs pState = ar.AsyncState as WitAsyncAcceptArgs;

      try
      {
        Socket sSocket = m_sSocket.EndAccept(ar);
        if (m_pAcceptCB != null)
        {
          if (pState != null) { pState.EndPoint = sSocket.RemoteEndPoint; }
          m_pAcceptCB(new WitSocket(sSocket), pState);
        }

        if (m_sSocket.IsBound == true)
        {
          UnityEngine.Debug.Log("[WitSocket] OnAcceptCallback BeginAccept");
          m_sSocket.BeginAccept(new AsyncCallback(this.AcceptCallback), pState);
        }
      }
      catch (Exception e)
      {
        UnityEngine.Debug.LogException(e);
      }
    }

    /// <summary>
    /// The non-blocking path creates a state object when none is given, so ConnectCallback has one
    /// to fill.
    /// </summary>
    public void Connect(WitIpAddress sAddr, WitAsyncConnectArgs pState = null)
    {
      try
      {
        if (Blocking == true)
        {
          m_sSocket.Connect(sAddr.GetEP());
        }
        else
        {
          if (pState == null) { pState = new WitAsyncConnectArgs(); }
          m_sSocket.BeginConnect(sAddr.GetEP(), new AsyncCallback(this.ConnectCallback), pState);
        }
      }
      catch (Exception e) { UnityEngine.Debug.LogException(e); throw; }
    }

    /// <summary>
    /// Reports both outcomes through ConnectCB: Success true after EndConnect, or false with the
    /// exception's message.
    /// </summary>
    private void ConnectCallback(IAsyncResult ar)
    {
      WitAsyncConnectArgs pState = ar.AsyncState as WitAsyncConnectArgs;

      try
      {
        m_sSocket.EndConnect(ar);
        if (m_pConnectCB != null) { pState.Success = true; m_pConnectCB(pState); }
      }
      catch (Exception e)
      {
        UnityEngine.Debug.LogException(e);
        if (m_pConnectCB != null) { pState.Success = false; pState.Msg = e.Message; m_pConnectCB(pState); }
      }
    }

    /// <summary>
    /// Blocking mode returns the byte count. The async path returns 0 at once, sends pData.Length
    /// bytes from offset 0, and delivers the count to SendCB. Error code 10054 yields 0 instead of
    /// an exception.
    /// </summary>
    public int Send(byte[] pData, int iSize, SocketFlags eFlags = SocketFlags.None)
    {
      int iRet = 0;

      try
      {
        if (Blocking == true)
        {
          iRet = m_sSocket.Send(pData, iSize, eFlags);
        }
        else
        {
          m_sSocket.BeginSend(pData, 0, pData.Length, eFlags, new AsyncCallback(this.SendCallback), null);
        }
      }
      catch (SocketException e)
      {
        if (e.ErrorCode == 10054) { return 0; }
        else { throw; }
      }

      return iRet;
    }

    /// <summary>
    /// Same blocking/async split for datagrams to sAddr. Exceptions are not caught here.
    /// </summary>
    public int SendTo(byte[] pData, int iSize, WitIpAddress sAddr, SocketFlags eFlags = SocketFlags.None)
    {
      int iRet = 0;

      if (Blocking == true) { iRet = m_sSocket.SendTo(pData, iSize, eFlags, sAddr.GetEP()); }
      else
      {
        m_sSocket.BeginSendTo(pData, 0, pData.Length, eFlags, sAddr.GetEP(), new AsyncCallback(this.SendCallback), null);
      }

      return iRet;
    }

    /// <summary>
    /// Serves both BeginSend and BeginSendTo completions. It passes the sent count to SendCB, or 0
    /// after any failure.
    /// </summary>
    private void SendCallback(IAsyncResult ar)
    {
      try
      {
        int iSent = (m_sSocket.EndSend(ar));

        if (m_pSendCB != null)
        {
          m_pSendCB(iSent);
        }
      }
      catch (Exception e)
      {
        UnityEngine.Debug.LogException(e);
        if (m_pSendCB != null)
        {
          m_pSendCB(0);
        }
      }
    }

    /// <summary>
    /// The non-blocking path starts the receive loop and returns 0. Data then arrives through
    /// ReceiveCB. Without a state, pData becomes the state's buffer, so later receives reuse that
    /// array.
    /// </summary>
    public int Receive(byte[] pData, int iSize, SocketFlags eFlags = SocketFlags.None, WitAsyncReciveArgs pState = null)
    {
      int iRet = 0;

      if (Blocking == true) { iRet = m_sSocket.Receive(pData, iSize, eFlags); }
      else
      {
        if (pState == null) { pState = new WitAsyncReciveArgs { Buffer = pData }; }
        m_sSocket.BeginReceive(pData, 0, pData.Length, eFlags, new AsyncCallback(this.ReceiveCallback), pState);
      }
      return iRet;
    }

    /// <summary>
    /// Datagram counterpart of Receive. It takes object state, so the callback only gets
    /// WitAsyncReciveArgs data when such an instance, or null, is passed.
    /// </summary>
    public int ReceiveFrom(byte[] pData, int iSize, ref EndPoint sAddr, SocketFlags eFlags = SocketFlags.None, object pState = null)
    {
      int iRet = 0;

      if (Blocking == true) { iRet = m_sSocket.ReceiveFrom(pData, iSize, eFlags, ref sAddr); }
      else
      {
        if (pState == null) { pState = new WitAsyncReciveArgs { Buffer = pData }; }
        m_sSocket.BeginReceiveFrom(pData, 0, pData.Length, eFlags, ref sAddr, new AsyncCallback(this.ReceiveCallback), pState);
      }

      return iRet;
    }

    /// <summary>
    /// Dispatches on IsTcp. Each branch reports the read count, then re-arms only when bytes were
    /// read, so a 0-byte read ends the loop after being reported. A SocketException with code 10054
    /// is reported as a 0-byte read. Other SocketExceptions end the loop silently.
    /// </summary>
    private void ReceiveCallback(IAsyncResult ar)
    {
      WitAsyncReciveArgs pArgs = ar.AsyncState as WitAsyncReciveArgs;

      if (IsTcp == true)
      {
        try
        {
          int iRead = m_sSocket.EndReceive(ar);
          if (m_pReceiveCB != null) { m_pReceiveCB(iRead, pArgs.Buffer, pArgs.EndPoint, pArgs); }

          if (iRead > 0)
          {
            // This clear runs after ReceiveCB returns, so the delegate must copy any bytes it
            // keeps before returning.
            Array.Clear(pArgs.Buffer, 0, pArgs.Buffer.Length);
            m_sSocket.BeginReceive(pArgs.Buffer, 0, pArgs.Buffer.Length, pArgs.Flags, new AsyncCallback(this.ReceiveCallback), pArgs);
          }
        }
        catch (SocketException e)
        {
          if (e.ErrorCode == 10054 &&
              m_pReceiveCB != null) { m_pReceiveCB(0, pArgs.Buffer, pArgs.EndPoint, pArgs); }
        }
      }
      else
      {
        try
        {
          // pArgs.EndPoint now holds the sender and goes to ReceiveCB. Unlike the TCP branch, the
          // buffer is not cleared before re-arming.
          int iRead = m_sSocket.EndReceiveFrom(ar, ref pArgs.EndPoint);
          if (m_pReceiveCB != null) { m_pReceiveCB(iRead, pArgs.Buffer, pArgs.EndPoint, pArgs); }

          if (iRead > 0) { m_sSocket.BeginReceiveFrom(pArgs.Buffer, 0, pArgs.Buffer.Length, pArgs.Flags, ref pArgs.EndPoint, new AsyncCallback(this.ReceiveCallback), pArgs); }
        }
        catch (SocketException e)
        {
          if (e.ErrorCode == 10054 &&
              m_pReceiveCB != null) { m_pReceiveCB(0, pArgs.Buffer, pArgs.EndPoint, pArgs); }
        }
      }
    }

    #endregion


    #region Socket Interface

    /// <summary>
    /// Creates the socket, sets options, then binds and listens, in that order. Any exception is
    /// logged and returns false. Linger enabled with a 0 timeout makes Close discard unsent data
    /// instead of waiting.
    /// </summary>
    public bool InitTcpServer(WitIpAddress sAddr, bool bNoBlocking = true)
    {
      try
      {
        Create(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        if (bNoBlocking == true) { Blocking = false; }
        NoDelay = true;
        m_sSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true );
        m_sSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true );
        // Linger with a zero timeout drops any unsent data when the socket closes.
        LingerOption sLinger = new LingerOption(true, 0);
        m_sSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, sLinger);
        Bind(sAddr);
        Listen();
      }
      catch (Exception e)
      {
        UnityEngine.Debug.LogException(e);
        return false;
      }

      return IsValid;
    }

    /// <summary>
    /// Only a blocking client connects here. A non-blocking client must call Connect afterwards,
    /// which then completes through ConnectCB. Exceptions from Create or Connect propagate.
    /// </summary>
    public bool InitTcpClient(WitIpAddress sAddr, bool bNoBlocking = true)
    {
      Create(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
      if (bNoBlocking == true) { Blocking = false; }
      NoDelay = true;

      // 서버에 Connect 한다.
      if (bNoBlocking == false) { Connect(sAddr); }

      return IsValid;
    }

    /// <summary>
    /// Intended for a socket passed to the constructor, such as one from Accept. It creates nothing
    /// and only adjusts options.
    /// </summary>
    public bool InitTcpPeer(bool bNoBlocking = true)
    {
      NoDelay = true;
      if (bNoBlocking == true) { Blocking = false; }
      return IsValid;
    }

    /// <summary>
    /// A port of 0 leaves the socket unbound. Broadcast is enabled in every case.
    /// </summary>
    public bool InitUdpClient(int iPort = 0, bool bNoBlocking = true)
    {
      Create(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
      if (bNoBlocking == true) { Blocking = false; }
      if (iPort > 0)
      {
        WitIpAddress sAddr = new WitIpAddress("*", iPort);
        Bind(sAddr);
      }
      m_sSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
      return IsValid;
    }

    #endregion
  }
}
