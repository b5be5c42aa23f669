using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// The connection to the game server. Every message, both ways, is one frame:
	/// [int32 length][int32 order id][payload], big-endian, where length counts the id and the
	/// payload. The payload is the order bean in protobuf (an order given as a Hashtable or
	/// HashMap goes as JSON text). Ids come from ClientSend for what is sent and from ClientRecv
	/// for what comes back; a reply is decoded into the bean class that ClientRecv names for its
	/// id and raised as SOCKET_RECEIVE_ORDER with the bean under "ORDER". A reader thread only
	/// collects frames; they are decoded and raised on the main thread at the next Tick, through
	/// the dispatch queue, as are SOCKET_CLOSE (the server closed) and SOCKET_ERROR ("error").
	/// </summary>
	public class Sockets : EventDispatcher
	{
		/// <summary>
		/// Setting of the host or a test: every connect dials this address, whatever host the
		/// caller names (the game's own server addresses are never dialled).
		/// </summary>
		public static string serverHost = "127.0.0.1";
		/// <summary>
		/// Setting of the host or a test: above 0 it replaces the port the caller names.
		/// </summary>
		public static int serverPort = 0;
		/// <summary>
		/// Milliseconds between keep_active orders once startKeepActive has run; half the silence
		/// that still allows a reconnect.
		/// </summary>
		public static float keepActiveDelay = GameConstants.MAX_NOT_SPEAK_PASS_TIME / 2;

		public const int MaxFrameLength = 16 * 1024 * 1024;

		private const int ORDER = 0;
		private const int CLOSE = 1;
		private const int ERROR = 2;

		private class Pending
		{
			public int kind;
			public int generation;
			public int id;
			public byte[] data;
			public string error;
		}

		private TcpClient _client;
		private NetworkStream _stream;
		private bool _connected = false;
		private bool _isHTTP = false;
		private int _generation = 0;
		private string _host = GameConstants.MAIN_SERVER_HOST;
		private int _port = GameConstants.SERVER_PORT;
		private long _lastSendMsgTime = 0L;
		private int _msgID = 0;
		private int _sentCount = 0;
		private HashMap _lastSendCmdTimeMap = new HashMap();
		private Timer _keepActiveTimer;
		private readonly object _lock = new object();
		private List<Pending> _pendingList = new List<Pending>();

		public Sockets()
		{
			addEventListener(Events.ENTER_FRAME, new Dispatcher.Method(enterFrame));
		}

		/// <summary>
		/// Opens the connection (closing any open one) and raises SOCKET_CONNECT_SUCCESS, or
		/// SOCKET_ERROR at the next Tick when it cannot (so that a listener that dials again
		/// dials once a frame). keepActive starts the keep_active orders at once.
		/// </summary>
		public void connect(string host, int port, bool keepActive)
		{
			close();
			_host = host;
			_port = port;
			host = serverHost;
			port = serverPort > 0 ? serverPort : port;
			TcpClient client = new TcpClient();
			try
			{
				client.NoDelay = true;
				client.Connect(host, port);
			}
			catch(Exception e)
			{
				client.Close();
				post(new Pending(){kind = ERROR, generation = _generation, error = "connect " + host + ":" + port + " failed: " + e.Message});
				return;
			}
			_client = client;
			_stream = client.GetStream();
			_connected = true;
			int generation = _generation;
			Thread reader = new Thread(() => readLoop(client, generation));
			reader.IsBackground = true;
			reader.Start();
			raise(Events.SOCKET_CONNECT_SUCCESS, null);
			if(keepActive)
			{
				startKeepActive();
			}
		}

		/// <summary>
		/// Closes the connection without an event; frames still unread are dropped.
		/// </summary>
		public void close()
		{
			_generation++;
			_connected = false;
			if(_keepActiveTimer != null)
			{
				_keepActiveTimer.stop();
			}
			try
			{
				if(_client != null)
				{
					_client.Close();
				}
			}
			catch(Exception)
			{
			}
			_client = null;
			_stream = null;
		}

		/// <summary>
		/// Sends an order bean (or a Hashtable/HashMap order) under the id that ClientSend gives
		/// its cmd, filling an empty msgid. A cmd with no row is not sent. While not connected,
		/// HTTP mode connects first to the last address; otherwise the order is dropped.
		/// </summary>
		public void send(object obj)
		{
			if(obj == null)
			{
				return;
			}
			string cmd = getCmd(obj);
			OrderXMLBean orderXMLBean = GameData.clientSendMap == null ? null : GameData.clientSendMap.get(cmd) as OrderXMLBean;
			if(orderXMLBean == null)
			{
				Debug.Log("Sockets.send: no ClientSend order for cmd:" + cmd);
				return;
			}
			if(!_connected)
			{
				if(!_isHTTP)
				{
					Debug.Log("Sockets.send: not connected, cmd:" + cmd);
					return;
				}
				connect(_host, _port, false);
				if(!_connected)
				{
					return;
				}
			}
			byte[] payload = encode(obj);
			if(payload == null)
			{
				return;
			}
			try
			{
				byte[] frame = pack(orderXMLBean.id, payload);
				_stream.Write(frame, 0, frame.Length);
				_lastSendMsgTime = TimeUtil.currentTimeMillis();
				_lastSendCmdTimeMap.put(cmd, _lastSendMsgTime);
				_sentCount++;
			}
			catch(Exception e)
			{
				_connected = false;
				raise(Events.SOCKET_ERROR, "send " + cmd + " failed: " + e.Message);
			}
		}

		/// <summary>
		/// Sends map["ORDER"] unless the same cmd went out less than map["delay"] seconds ago
		/// (GameConstants.requestServerMaxDelay when not given); true when it was sent.
		/// </summary>
		public bool sendCheckDelay(HashMap map)
		{
			object order = map.get("ORDER");
			if(order == null)
			{
				return false;
			}
			float delay = map.contains("delay") ? StringUtil.chgFloat(map.get("delay")) : GameConstants.requestServerMaxDelay;
			string cmd = getCmd(order);
			if(_lastSendCmdTimeMap.contains(cmd) && TimeUtil.currentTimeMillis() - (long)_lastSendCmdTimeMap.get(cmd) < delay * 1000)
			{
				return false;
			}
			int sentCount = _sentCount;
			send(order);
			return _sentCount > sentCount;
		}

		/// <summary>
		/// Sends keep_active every keepActiveDelay ms while connected, so the server keeps the
		/// session and a dropped line can still be reconnected.
		/// </summary>
		public void startKeepActive()
		{
			if(_keepActiveTimer == null)
			{
				_keepActiveTimer = new Timer(keepActiveDelay, 0);
				_keepActiveTimer.addEventListener(Events.TIMER, new Dispatcher.Method(keepActiveTimer));
			}
			_keepActiveTimer.reset();
			_keepActiveTimer.start();
		}

		public long getLastSendMsgTime()
		{
			return _lastSendMsgTime;
		}

		public void setLastSendMsgTime(long time)
		{
			_lastSendMsgTime = time;
		}

		/// <summary>
		/// HTTP mode: each send opens the connection itself when it is not open.
		/// </summary>
		public bool isHTTP
		{
			get { return _isHTTP; }
			set { _isHTTP = value; }
		}

		public bool connected
		{
			get { return _connected; }
		}

		/// <summary>
		/// One frame: length (4 + payload), order id, payload; integers big-endian.
		/// </summary>
		public static byte[] pack(int id, byte[] payload)
		{
			if(payload == null)
			{
				payload = new byte[0];
			}
			byte[] frame = new byte[8 + payload.Length];
			writeInt(frame, 0, 4 + payload.Length);
			writeInt(frame, 4, id);
			Array.Copy(payload, 0, frame, 8, payload.Length);
			return frame;
		}

		/// <summary>
		/// Reads one frame: false when the stream ends before it; throws on a bad length.
		/// </summary>
		public static bool readFrame(Stream stream, out int id, out byte[] payload)
		{
			id = 0;
			payload = null;
			byte[] head = new byte[8];
			if(!readFully(stream, head, 4))
			{
				return false;
			}
			int length = readInt(head, 0);
			if(length < 4 || length > MaxFrameLength)
			{
				throw new IOException("bad frame length " + length);
			}
			if(!readFully(stream, head, 4))
			{
				return false;
			}
			id = readInt(head, 0);
			payload = new byte[length - 4];
			return readFully(stream, payload, payload.Length);
		}

		private static bool readFully(Stream stream, byte[] buffer, int count)
		{
			int offset = 0;
			while(offset < count)
			{
				int read = stream.Read(buffer, offset, count - offset);
				if(read <= 0)
				{
					return false;
				}
				offset += read;
			}
			return true;
		}

		private static void writeInt(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static int readInt(byte[] buffer, int offset)
		{
			return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
		}

		/// <summary>
		/// Reader thread: queues each frame, then the close or the failure, for the main thread.
		/// </summary>
		private void readLoop(TcpClient client, int generation)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				int id;
				byte[] payload;
				while(readFrame(stream, out id, out payload))
				{
					post(new Pending(){kind = ORDER, generation = generation, id = id, data = payload});
				}
				post(new Pending(){kind = CLOSE, generation = generation, error = "closed by the server"});
			}
			catch(Exception e)
			{
				post(new Pending(){kind = ERROR, generation = generation, error = e.Message});
			}
		}

		private void post(Pending pending)
		{
			lock(_lock)
			{
				_pendingList.Add(pending);
			}
		}

		private void enterFrame(Events e)
		{
			List<Pending> list;
			lock(_lock)
			{
				if(_pendingList.Count == 0)
				{
					return;
				}
				list = _pendingList;
				_pendingList = new List<Pending>();
			}
			foreach(Pending pending in list)
			{
				// What a closed connection still had in flight is dropped.
				if(pending.generation != _generation)
				{
					continue;
				}
				if(pending.kind == ORDER)
				{
					receive(pending.id, pending.data);
				}
				else
				{
					_connected = false;
					raise(pending.kind == CLOSE ? Events.SOCKET_CLOSE : Events.SOCKET_ERROR, pending.error);
				}
			}
		}

		private void receive(int id, byte[] data)
		{
			OrderXMLBean orderXMLBean = GameData.clientRecvMap == null ? null : GameData.clientRecvMap.get(id) as OrderXMLBean;
			if(orderXMLBean == null)
			{
				Debug.Log("Sockets: no ClientRecv order for id:" + id);
				return;
			}
			Type type = ClassUtil.getClassType(orderXMLBean.bean);
			if(type == null)
			{
				Debug.Log("Sockets: no bean class " + orderXMLBean.bean + " for order " + orderXMLBean.name);
				return;
			}
			object order = data.Length == 0 ? Activator.CreateInstance(type) : ProtoBufUtil.toObject(data, type);
			if(order == null)
			{
				return;
			}
			Events evt = new Events();
			evt.type = Events.SOCKET_RECEIVE_ORDER;
			evt.target = this;
			evt.data.put("ORDER", order);
			evt.data.put("id", id);
			dispatch(evt);
		}

		private void raise(string type, string error)
		{
			Events evt = new Events();
			evt.type = type;
			evt.target = this;
			if(error != null)
			{
				evt.data.put("error", error);
			}
			dispatch(evt);
		}

		private void keepActiveTimer(Events evt)
		{
			if(!_connected)
			{
				return;
			}
			KeepActiveSendBean bean = new KeepActiveSendBean();
			bean.cmd = "keep_active";
			send(bean);
		}

		private static string getCmd(object obj)
		{
			if(obj is HashMap)
			{
				return StringUtil.chgSpace(((HashMap)obj).get("cmd"));
			}
			if(obj is Hashtable)
			{
				return StringUtil.chgSpace(((Hashtable)obj)["cmd"]);
			}
			return StringUtil.chgSpace(ClassUtil.getFieldValue(obj, "cmd"));
		}

		private byte[] encode(object obj)
		{
			if(obj is HashMap)
			{
				obj = ((HashMap)obj).getInstance();
			}
			if(obj is Hashtable)
			{
				return Encoding.UTF8.GetBytes(JsonUtil.toJson(obj));
			}
			FieldInfo msgid = obj.GetType().GetField("msgid");
			if(msgid != null && msgid.FieldType == typeof(string) && string.IsNullOrEmpty((string)msgid.GetValue(obj)))
			{
				_msgID++;
				msgid.SetValue(obj, string.Empty + _msgID);
			}
			return ProtoBufUtil.toBytes(obj);
		}
	}
}
