using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Wit;

/// <summary>
/// The client's line to the room server of a networked battle, over a WitSocket. Every message
/// goes out as one frame: a 4-byte big-endian length, then that many bytes, the 4-byte protocol
/// id and the message's fields. The room server passes each frame on to the other clients. What
/// comes in is unmarshalled by its id on the reading thread and handed out in Update, on the main
/// thread: a player message to the RemotePlayerImp whose view id it carries, a zombie message to
/// that zombie's controller. A message sent about this client's own player is also applied to it
/// here, as the room does not send it back.
/// The room server's address is a setting (roomHost and roomPort), 127.0.0.1 unless the host or a
/// test sets it.
/// </summary>
public class NetworkManager : MonoBehaviour
{
	public static string roomHost = "127.0.0.1";
	public static int roomPort = 17900;

	private static NetworkManager instance;

	private static readonly Dictionary<uint, WitProtocol> protocols = new Dictionary<uint, WitProtocol>();

	private WitSocket socket;
	private Thread readThread;
	private readonly Queue<WitProtocol> received = new Queue<WitProtocol>();
	private readonly object sendLock = new object();
	private bool connected;
	private float lastConnectTime = -10f;

	static NetworkManager()
	{
		Register(new PlayerGetGold());
		Register(new PlayerGetHeal());
		Register(new PlayerHurt());
		Register(new PlayerStartDying());
		Register(new PlayerKillZombie());
		Register(new PlayerLevelUp());
		Register(new PlayerGetBuff());
		Register(new ZombieTransformSync());
		Register(new ZombieStateChange());
		Register(new ZombieBulletHurt());
		Register(new ZombieBuffHurt());
		Register(new ZombieSetTarget());
		Register(new ZombieAddBuff());
		Register(new ZombieWonderDir());
	}

	private static void Register(WitProtocol prototype)
	{
		protocols[prototype.ProtocolId] = prototype;
	}

	/// <summary>
	/// The manager of this client; made (and kept across scenes) on first use.
	/// </summary>
	public static NetworkManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("NetworkManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<NetworkManager>();
			}
			return instance;
		}
	}

	public bool IsConnected
	{
		get { return connected; }
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	void OnDestroy()
	{
		Close();
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Dials the room server at the address of the setting.
	/// </summary>
	public bool Connect()
	{
		return Connect(roomHost, roomPort);
	}

	public bool Connect(string host, int port)
	{
		Close();
		lastConnectTime = Time.realtimeSinceStartup;
		try
		{
			socket = new WitSocket();
			socket.InitTcpClient(new WitIpAddress(host, port), false);
		}
		catch (Exception e)
		{
			Debug.Log("[NetworkManager] cannot reach the room server " + host + ":" + port + " : " + e.Message);
			socket = null;
			return false;
		}
		connected = true;
		WitSocket readSocket = socket;
		readThread = new Thread(() => ReadLoop(readSocket));
		readThread.IsBackground = true;
		readThread.Start();
		return true;
	}

	/// <summary>
	/// Sends a message to the other clients (dialling first when needed) and applies it to this
	/// client's own object with its view id.
	/// </summary>
	public void SendProtocol(WitProtocol protocol)
	{
		if (protocol == null)
		{
			return;
		}
		// Offline, a new dial is tried at most once a second.
		if (!connected && Time.realtimeSinceStartup - lastConnectTime >= 1f)
		{
			Connect();
		}
		if (connected)
		{
			WitOctetsStream body = new WitOctetsStream();
			body.Write(protocol.ProtocolId);
			protocol.Marshal(body);
			WitOctetsStream frame = new WitOctetsStream();
			frame.Write((uint)body.Size);
			byte[] head = frame.ToArray();
			byte[] data = body.ToArray();
			byte[] packet = new byte[head.Length + data.Length];
			Array.Copy(head, packet, head.Length);
			Array.Copy(data, 0, packet, head.Length, data.Length);
			try
			{
				lock (sendLock)
				{
					int sent = 0;
					while (sent < packet.Length)
					{
						byte[] rest = new byte[packet.Length - sent];
						Array.Copy(packet, sent, rest, 0, rest.Length);
						int n = socket.Send(rest, rest.Length);
						if (n <= 0)
						{
							throw new System.Net.Sockets.SocketException();
						}
						sent += n;
					}
				}
			}
			catch (Exception e)
			{
				Debug.Log("[NetworkManager] send failed: " + e.Message);
				Close();
			}
		}
		Dispatch(protocol, true);
	}

	/// <summary>
	/// Leaves the room: the socket is closed and nothing more comes in.
	/// </summary>
	public void Close()
	{
		connected = false;
		if (socket != null)
		{
			WitSocket old = socket;
			socket = null;
			try
			{
				old.Close();
			}
			catch (Exception)
			{
			}
		}
		readThread = null;
		lock (received)
		{
			received.Clear();
		}
	}

	void Update()
	{
		while (true)
		{
			WitProtocol protocol;
			lock (received)
			{
				if (received.Count == 0)
				{
					break;
				}
				protocol = received.Dequeue();
			}
			Dispatch(protocol, false);
		}
	}

	#region reading

	private void ReadLoop(WitSocket readSocket)
	{
		byte[] buffer = new byte[WitConst.SOCKET_BUFFER];
		List<byte> pending = new List<byte>();
		try
		{
			while (true)
			{
				int read = readSocket.Receive(buffer, buffer.Length);
				if (read <= 0)
				{
					break;
				}
				for (int i = 0; i < read; i++)
				{
					pending.Add(buffer[i]);
				}
				ReadFrames(pending);
			}
		}
		catch (Exception)
		{
			// Closed, by us or by the room.
		}
		if (socket == readSocket)
		{
			connected = false;
		}
	}

	// Takes every whole frame off the front of pending.
	private void ReadFrames(List<byte> pending)
	{
		while (pending.Count >= 4)
		{
			byte[] head = pending.GetRange(0, 4).ToArray();
			uint length = 0;
			new WitOctetsStream(head, 4).Read(ref length);
			if (pending.Count < 4 + length)
			{
				return;
			}
			byte[] body = pending.GetRange(4, (int)length).ToArray();
			pending.RemoveRange(0, 4 + (int)length);
			WitProtocol protocol = Unmarshal(body);
			if (protocol != null)
			{
				lock (received)
				{
					received.Enqueue(protocol);
				}
			}
		}
	}

	private static WitProtocol Unmarshal(byte[] body)
	{
		try
		{
			WitOctetsStream stream = new WitOctetsStream(body, body.Length);
			uint id = 0;
			stream.Read(ref id);
			WitProtocol prototype;
			if (!protocols.TryGetValue(id, out prototype))
			{
				WitDebug.Log("[NetworkManager] unknown message " + id);
				return null;
			}
			WitProtocol protocol = prototype.Clone();
			protocol.Unmarshal(stream);
			return protocol;
		}
		catch (Exception e)
		{
			WitDebug.Log("[NetworkManager] bad message: " + e.Message);
			return null;
		}
	}

	#endregion

	#region handing out

	// Own messages go to this client's own player; received ones to the remote copy.
	private void Dispatch(WitProtocol protocol, bool own)
	{
		if (protocol is PlayerGetGold)
		{
			PlayerGetGold p = (PlayerGetGold)protocol;
			PlayerControllerImp imp = FindPlayer(p.m_iId, own);
			if (imp != null) imp.OnGetGold(p.m_iGoldAmount);
		}
		else if (protocol is PlayerGetHeal)
		{
			PlayerGetHeal p = (PlayerGetHeal)protocol;
			PlayerControllerImp imp = FindPlayer(p.m_iId, own);
			if (imp != null) imp.OnGetHeal(p.m_iHealAmount);
		}
		else if (protocol is PlayerHurt)
		{
			PlayerHurt p = (PlayerHurt)protocol;
			PlayerControllerImp imp = FindPlayer(p.m_iId, own);
			if (imp != null) imp.OnGetHurt(p.m_fDamage, p.m_iEffect, WNetworkViewBase.Find(p.m_iApplierID));
		}
		else if (protocol is PlayerStartDying)
		{
			PlayerStartDying p = (PlayerStartDying)protocol;
			PlayerControllerImp imp = FindPlayer(p.m_iId, own);
			if (imp != null) imp.OnProcessDying();
		}
		else if (protocol is PlayerKillZombie)
		{
			PlayerKillZombie p = (PlayerKillZombie)protocol;
			PlayerControllerImp imp = FindPlayer(p.m_iId, own);
			if (imp != null) imp.OnKillZombie(p.m_iGainExp);
		}
		else if (protocol is PlayerLevelUp)
		{
			PlayerLevelUp p = (PlayerLevelUp)protocol;
			PlayerControllerImp imp = FindPlayer(p.m_iId, own);
			if (imp != null) imp.OnPlayerLevelUp(p.m_iLevel);
		}
		else if (protocol is PlayerGetBuff)
		{
			PlayerGetBuff p = (PlayerGetBuff)protocol;
			PlayerControllerImp imp = FindPlayer(p.m_iId, own);
			if (imp != null) imp.OnGetBuff((PlayerBuff)p.m_iBuffID, p.m_fDuration, p.m_fBuffValue);
		}
		else if (!own)
		{
			DispatchZombie(protocol);
		}
	}

	// A received message goes to the RemotePlayerImp with the view id; an own one to the other imp.
	private static PlayerControllerImp FindPlayer(uint viewID, bool own)
	{
		foreach (WNetworkViewBase view in WNetworkViewBase.FindAll(viewID))
		{
			PlayerControllerImp imp = view.GetComponent<PlayerControllerImp>();
			if (imp != null && (imp is RemotePlayerImp) != own)
			{
				return imp;
			}
		}
		return null;
	}

	private static EnemyController FindZombie(uint viewID)
	{
		GameObject go = WNetworkViewBase.Find(viewID);
		return go != null ? go.GetComponent<EnemyController>() : null;
	}

	private void DispatchZombie(WitProtocol protocol)
	{
		if (protocol is ZombieTransformSync)
		{
			ZombieTransformSync p = (ZombieTransformSync)protocol;
			ClientEnemyController zombie = FindZombie(p.m_iId) as ClientEnemyController;
			if (zombie != null)
			{
				zombie.OnNetSyncTransform(new Vector3(p.m_sPosition.m_fX, p.m_sPosition.m_fY, p.m_sPosition.m_fZ), p.m_fEularY);
			}
		}
		else if (protocol is ZombieStateChange)
		{
			ZombieStateChange p = (ZombieStateChange)protocol;
			EnemyController zombie = FindZombie(p.m_iId);
			if (zombie != null) zombie.OnNetSetState((ZombieState)p.m_iState);
		}
		else if (protocol is ZombieBulletHurt)
		{
			ZombieBulletHurt p = (ZombieBulletHurt)protocol;
			EnemyController zombie = FindZombie(p.m_iId);
			if (zombie != null)
			{
				Vector3 dir = new Vector3(p.m_sBulletDir.m_fX, p.m_sBulletDir.m_fY, p.m_sBulletDir.m_fZ);
				zombie.OnNetBulletHurt(p.m_fDamage, p.m_iEffect, dir, WNetworkViewBase.Find(p.m_iApplierID));
			}
		}
		else if (protocol is ZombieBuffHurt)
		{
			ZombieBuffHurt p = (ZombieBuffHurt)protocol;
			EnemyController zombie = FindZombie(p.m_iId);
			if (zombie != null) zombie.OnNetBuffHurt(p.m_fDamage, p.m_iEffect, p.m_iDuration, WNetworkViewBase.Find(p.m_iApplierID));
		}
		else if (protocol is ZombieSetTarget)
		{
			ZombieSetTarget p = (ZombieSetTarget)protocol;
			EnemyController zombie = FindZombie(p.m_iID);
			if (zombie != null) zombie.OnNetSetTarget(p.m_bIsDecoy, WNetworkViewBase.Find(p.m_iTargetID));
		}
		else if (protocol is ZombieAddBuff)
		{
			ZombieAddBuff p = (ZombieAddBuff)protocol;
			EnemyController zombie = FindZombie(p.m_iID);
			if (zombie != null) zombie.OnNetAddBuff((ZombieBuff)p.m_iBuffType, p.m_fBuffValue);
		}
		else if (protocol is ZombieWonderDir)
		{
			ZombieWonderDir p = (ZombieWonderDir)protocol;
			EnemyController zombie = FindZombie(p.m_iID);
			if (zombie != null) zombie.OnNetSetWondeDir(new Vector3(p.m_sFaceDir.m_fX, 0, p.m_sFaceDir.m_fY));
		}
	}

	#endregion
}
