using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Wit;
using Xunit;

namespace Game.Tests
{
  public class WitTests
  {
    // Marshals pIn, reads the bytes back into a Clone of it, and checks every byte was read.
    private static T RoundTrip<T>(T pIn) where T : WitProtocol
    {
      byte[] pBytes = pIn.Marshal(new WitOctetsStream()).ToArray();
      WitOctetsStream pOS = new WitOctetsStream(pBytes, pBytes.Length);
      WitProtocol pOut = pIn.Clone();
      pOut.Unmarshal(pOS);
      Assert.Equal(pBytes.Length, pOS.Position);
      Assert.Equal(pIn.ProtocolId, pOut.ProtocolId);
      return Assert.IsType<T>(pOut);
    }

    [Fact]
    public void FlatMessagesRoundTrip()
    {
      PlayerHurt pHurt = RoundTrip(new PlayerHurt(4000000000u, 7, -12.375f, -3, 99));
      Assert.Equal(4000000000u, pHurt.m_iId);
      Assert.Equal(7, pHurt.m_iProtoTarget);
      Assert.Equal(-12.375f, pHurt.m_fDamage);
      Assert.Equal(-3, pHurt.m_iEffect);
      Assert.Equal(99u, pHurt.m_iApplierID);

      ZombieSetTarget pTarget = RoundTrip(new ZombieSetTarget(5, 1, 6, true));
      Assert.True(pTarget.m_bIsDecoy);
      Assert.Equal(6u, pTarget.m_iTargetID);

      ErrNotify pErr = RoundTrip(new ErrNotify(65000, 3));
      Assert.Equal(65000, pErr.m_iErrId);
      Assert.Equal(3, pErr.m_iMode);

      EnterGame pEnter = RoundTrip(new EnterGame("玩家1", ""));
      Assert.Equal("玩家1", pEnter.m_sUserName);
      Assert.Equal("", pEnter.m_sPassword);

      ReqUpdateRoom pUpdate = RoundTrip(new ReqUpdateRoom(12, 2, 300, 4));
      Assert.Equal(12u, pUpdate.m_iRoomId);
      Assert.Equal(2, pUpdate.m_iMode);
      Assert.Equal(300, pUpdate.m_iMap);
      Assert.Equal(4, pUpdate.m_iLevel);

      // Network byte order, no padding: two uints are eight bytes, high byte first.
      Assert.Equal(new byte[] { 0, 0, 0, 1, 0, 0, 1, 2 }, new ReqExitRoom(1, 258).Marshal(new WitOctetsStream()).ToArray());
    }

    [Fact]
    public void NestedMessagesRoundTrip()
    {
      SyncAllRooms pRooms = RoundTrip(new SyncAllRooms(8, new List<RoomShortInfo>
      {
        new RoomShortInfo(1, "房间A", 1, 2, 3, 4, 5),
        new RoomShortInfo(2, "B", 6, 700, 8, 9, 10),
      }));
      Assert.Equal(8u, pRooms.m_iUserId);
      Assert.Equal(2, pRooms.m_sRoomInfo.Count);
      Assert.Equal("房间A", pRooms.m_sRoomInfo[0].m_sRoomName);
      Assert.Equal(5, pRooms.m_sRoomInfo[0].m_iState);
      Assert.Equal(2u, pRooms.m_sRoomInfo[1].m_iRoomId);
      Assert.Equal(700, pRooms.m_sRoomInfo[1].m_iMap);
      Assert.Equal(10, pRooms.m_sRoomInfo[1].m_iState);

      PlayerInfo pPlayer = RoundTrip(new UploadPlayerInfo(new PlayerInfo(3, 1, "Zed", 20, 5, 6, 7, new List<int> { 3, -7 }))).m_sPlayerInfo;
      Assert.Equal(3u, pPlayer.m_iId);
      Assert.Equal("Zed", pPlayer.m_sName);
      Assert.Equal(7, pPlayer.m_iGunGrade);
      Assert.Equal(new List<int> { 3, -7 }, pPlayer.m_vInnates);

      HostInfo pHost = new HostInfo("10.0.0.2", new RoomInfo("R", 1, 2, 3, 4, 5));
      byte[] pHostBytes = pHost.Marshal(new WitOctetsStream()).ToArray();
      HostInfo pHostOut = (HostInfo)pHost.Clone();
      pHostOut.Unmarshal(new WitOctetsStream(pHostBytes, pHostBytes.Length));
      Assert.Equal("10.0.0.2", pHostOut.m_sHost);
      Assert.Equal("R", pHostOut.m_sRoom.m_sRoomName);
      Assert.Equal(5, pHostOut.m_sRoom.m_iState);

      JoinRoomRe pJoin = RoundTrip(new JoinRoomRe(new INTER_RoomInfo(4, 1, 9, 2, 3, 1, new List<uint> { 9, 10, 11 }), 2));
      Assert.Equal(new List<uint> { 9, 10, 11 }, pJoin.m_sRoomInfo.m_vUser);
      Assert.Equal(9u, pJoin.m_sRoomInfo.m_iLearderId);
      Assert.Equal(2, pJoin.m_iRoomSeatNo);

      ZombieTransformSync pSync = RoundTrip(new ZombieTransformSync(1, 0, new WitVector3(1.5f, -2.25f, 3f), 90.5f));
      Assert.Equal(-2.25f, pSync.m_sPosition.m_fY, 3);
      Assert.Equal(90.5f, pSync.m_fEularY);

      ZombieWonderDir pDir = RoundTrip(new ZombieWonderDir(1, 0, new WitVector2(0.5f, -0.75f)));
      Assert.Equal(0.5f, pDir.m_sFaceDir.m_fX, 3);
      Assert.Equal(-0.75f, pDir.m_sFaceDir.m_fY, 3);
    }

    [Fact]
    public void ReadPastTheEndThrows()
    {
      byte[] pBytes = new ReqExitRoom(1, 2).Marshal(new WitOctetsStream()).ToArray();
      Assert.Throws<EndOfStreamException>(() => new ReqPlayerInfo().Unmarshal(new WitOctetsStream(pBytes, 3)));
      // A string whose length prefix runs past the data.
      byte[] pString = new WitOctetsStream().Write(100u).Write((ushort)1).ToArray();
      Assert.Throws<EndOfStreamException>(() => new EnterGame().Unmarshal(new WitOctetsStream(pString, pString.Length)));
    }

    [Fact]
    public void SocketCarriesMarshalledMessage()
    {
      TimeSpan sWait = TimeSpan.FromSeconds(10);

      Socket sListen = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
      sListen.Bind(new WitIpAddress("127.0.0.1", 0).GetEP());
      sListen.Listen(1);
      int iPort = ((IPEndPoint)sListen.LocalEndPoint).Port;

      WitSocket pServer = new WitSocket(sListen);
      WitSocket pPeer = null;
      MemoryStream sReceived = new MemoryStream();
      ManualResetEventSlim sClosed = new ManualResetEventSlim();

      pServer.Blocking = false;
      pServer.AcceptCB = (pSocket, pArgs) =>
      {
        pPeer = pSocket;
        pPeer.InitTcpPeer();
        pPeer.ReceiveCB = (iRead, pBuffer, sEP, pRecvArgs) =>
        {
          if (iRead > 0) { lock (sReceived) { sReceived.Write(pBuffer, 0, iRead); } }
          else { sClosed.Set(); }
        };
        WitAsyncReciveArgs pRecv = new WitAsyncReciveArgs();
        pPeer.Receive(pRecv.Buffer, pRecv.Buffer.Length, SocketFlags.None, pRecv);
      };
      pServer.Accept(new WitAsyncAcceptArgs { Address = "127.0.0.1:" + iPort });

      WitSocket pClient = new WitSocket();
      Assert.True(pClient.InitTcpClient(new WitIpAddress("127.0.0.1", iPort)));
      ManualResetEventSlim sConnected = new ManualResetEventSlim();
      WitAsyncConnectArgs pConnect = new WitAsyncConnectArgs();
      pClient.ConnectCB = pArgs => sConnected.Set();
      pClient.Connect(new WitIpAddress("127.0.0.1", iPort), pConnect);
      Assert.True(sConnected.Wait(sWait));
      Assert.True(pConnect.Success, pConnect.Msg);

      // More rooms than one receive buffer holds, so the message arrives in pieces.
      List<RoomShortInfo> vRooms = new List<RoomShortInfo>();
      for (uint i = 0; i < 600; ++i) { vRooms.Add(new RoomShortInfo(i, "room" + i, 1, (ushort)i, 2, 3, 4)); }
      SyncAllRooms pSent = new SyncAllRooms(77, vRooms);
      WitOctetsStream pOut = new WitOctetsStream();
      pOut.Write(pSent.ProtocolId);
      pOut.Write(pSent);
      byte[] pBytes = pOut.ToArray();
      Assert.True(pBytes.Length > WitConst.SOCKET_BUFFER);

      int iSent = -1;
      ManualResetEventSlim sSentDone = new ManualResetEventSlim();
      pClient.SendCB = iCount => { iSent = iCount; sSentDone.Set(); };
      pClient.Send(pBytes, pBytes.Length);
      Assert.True(sSentDone.Wait(sWait));
      Assert.Equal(pBytes.Length, iSent);
      pClient.Close();

      Assert.True(sClosed.Wait(sWait));
      pPeer.Close();
      pServer.Close();

      // The receiver picks the message by its id and reads it into a fresh Clone.
      Dictionary<uint, WitProtocol> dProtos = new Dictionary<uint, WitProtocol>();
      foreach (WitProtocol pProto in new WitProtocol[] { new ReqExitRoom(), new SyncAllRooms(), new UploadPlayerInfo() }) { dProtos.Add(pProto.ProtocolId, pProto); }
      byte[] pGot = sReceived.ToArray();
      WitOctetsStream pIn = new WitOctetsStream(pGot, pGot.Length);
      uint iId = 0;
      pIn.Read(ref iId);
      WitProtocol pMsg = dProtos[iId].Clone();
      pIn.Read(pMsg);
      Assert.Equal(pGot.Length, pIn.Position);

      SyncAllRooms pRecvd = Assert.IsType<SyncAllRooms>(pMsg);
      Assert.Equal(77u, pRecvd.m_iUserId);
      Assert.Equal(600, pRecvd.m_sRoomInfo.Count);
      Assert.Equal("room599", pRecvd.m_sRoomInfo[599].m_sRoomName);
      Assert.Equal(599, pRecvd.m_sRoomInfo[599].m_iMap);
    }

    [Fact]
    public void ConnectWithoutAStateStillReportsItsResult()
    {
      Socket sListen = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
      sListen.Bind(new WitIpAddress("127.0.0.1", 0).GetEP());
      sListen.Listen(1);
      int iPort = ((IPEndPoint)sListen.LocalEndPoint).Port;

      WitSocket pClient = new WitSocket();
      Assert.True(pClient.InitTcpClient(new WitIpAddress("127.0.0.1", iPort)));
      WitAsyncConnectArgs pResult = null;
      ManualResetEventSlim sConnected = new ManualResetEventSlim();
      pClient.ConnectCB = pArgs => { pResult = pArgs; sConnected.Set(); };
      pClient.Connect(new WitIpAddress("127.0.0.1", iPort));

      Assert.True(sConnected.Wait(TimeSpan.FromSeconds(10)));
      Assert.True(pResult.Success, pResult.Msg);
      pClient.Close();
      sListen.Close();
    }
  }
}
