// Stands in for the room server of the networked battle: accepts WitSocket connections on 127.0.0.1 and passes each message on to the other connections, and nothing more.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace RoomServer
{
    // Speaks the client's framing (NetworkManager): [uint32 length][length bytes], big-endian; the bytes are the
    // message id and its fields, which the room does not read. A whole frame from one connection is written to
    // every other connection, so frames from several senders never mix.
    public class Server : IDisposable
    {
        readonly List<TcpClient> clients = new List<TcpClient>();
        readonly object sync = new object();
        readonly int requestedPort;
        TcpListener listener;
        Thread acceptThread;
        volatile bool running;
        int framesPassed;

        // port 0 takes a free port (see Port once started).
        public Server(int port = 0)
        {
            requestedPort = port;
        }

        public int Port { get; private set; }

        // Connections open now.
        public int ClientCount
        {
            get { lock (sync) { return clients.Count; } }
        }

        // Frames passed on so far (one per frame received, however many it went to).
        public int FramesPassed
        {
            get { lock (sync) { return framesPassed; } }
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, requestedPort);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            acceptThread = new Thread(AcceptLoop);
            acceptThread.IsBackground = true;
            acceptThread.Start();
        }

        public void Stop()
        {
            running = false;
            if (listener != null)
            {
                listener.Stop();
            }
            lock (sync)
            {
                foreach (TcpClient client in clients)
                {
                    client.Close();
                }
                clients.Clear();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        void AcceptLoop()
        {
            while (running)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                client.NoDelay = true;
                lock (sync)
                {
                    clients.Add(client);
                }
                Thread reader = new Thread(() => ReadLoop(client));
                reader.IsBackground = true;
                reader.Start();
            }
        }

        void ReadLoop(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                byte[] head = new byte[4];
                while (running)
                {
                    if (!ReadFully(stream, head, 4))
                    {
                        break;
                    }
                    int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                    if (length < 0)
                    {
                        break;
                    }
                    byte[] frame = new byte[4 + length];
                    Array.Copy(head, frame, 4);
                    byte[] body = new byte[length];
                    if (!ReadFully(stream, body, length))
                    {
                        break;
                    }
                    Array.Copy(body, 0, frame, 4, length);
                    PassOn(client, frame);
                }
            }
            catch (Exception)
            {
                // The connection went away.
            }
            lock (sync)
            {
                clients.Remove(client);
            }
            client.Close();
        }

        void PassOn(TcpClient from, byte[] frame)
        {
            lock (sync)
            {
                framesPassed++;
                foreach (TcpClient client in clients.ToArray())
                {
                    if (client == from)
                    {
                        continue;
                    }
                    try
                    {
                        client.GetStream().Write(frame, 0, frame.Length);
                    }
                    catch (Exception)
                    {
                        clients.Remove(client);
                        client.Close();
                    }
                }
            }
        }

        static bool ReadFully(NetworkStream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }
    }
}
