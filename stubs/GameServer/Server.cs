// Stands in for the game server: listens on 127.0.0.1 and answers each order with the reply that ClientRecv names for its cmd; keeps the uploaded scores for the rank query, the accounts for the sign-in, and what each account owns (Owned.cs, Arms.cs) and shares with others (Social.cs).
// Built by GameServer.csproj; stubs/Stubs.csproj leaves this folder out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Xml;
using VelteLix;

namespace GameServer
{
    // Speaks the client's framing (VelteLix.Sockets.pack / readFrame): [int32 length][int32 order id][protobuf],
    // big-endian. An order is looked up by id in ClientSend (cmd name and the bean class it was sent as) and
    // decoded; when ClientRecv has a row for the same cmd, the reply bean of that row is sent back under its id,
    // with cmd set, success "Y" (true where success is a bool), every field that the order carries under the same
    // name and type copied over, and other text fields empty. Orders without a ClientRecv row get no reply, and a
    // chat line goes to the other accounts (Social) instead of back. Scores and accounts are kept: see Rank and
    // Accounts.
    public partial class Server : IDisposable
    {
        // A new account's purse.
        public const int StartGold = 1000;
        public const int StartDiamonds = 100;

        class OrderRow
        {
            public int id;
            public string name;
            public string bean;
        }

        partial class Account
        {
            public string uid;
            public string password;
            public string sessionID;
            public string nickName;
            public string roleKind;
            public string gun;
            public List<string> buildings;
            public int x;
            public int y;
            public int gold = StartGold;
            public int diamonds = StartDiamonds;
        }

        readonly Dictionary<int, OrderRow> sendById = new Dictionary<int, OrderRow>();
        readonly Dictionary<string, OrderRow> recvByName = new Dictionary<string, OrderRow>();
        readonly Assembly beans = typeof(Sockets).Assembly;
        readonly List<TcpClient> clients = new List<TcpClient>();
        readonly List<string> received = new List<string>();
        readonly List<object> orders = new List<object>();
        readonly Dictionary<string, int> scores = new Dictionary<string, int>();
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        readonly Dictionary<string, Account> accountsByUid = new Dictionary<string, Account>();
        readonly List<string> systemBuildings = new List<string>();
        readonly string firstGun;
        readonly object sync = new object();
        // The connection whose order is being answered (each has its own thread), and the account signed in on each.
        [ThreadStatic]
        static TcpClient connection;
        readonly Dictionary<TcpClient, Account> sessions = new Dictionary<TcpClient, Account>();
        readonly int requestedPort;
        readonly string resources;
        TcpListener listener;
        Thread acceptThread;
        volatile bool running;

        // port 0 takes a free port (see Port once started). resourcesFolder holds config/socket/ClientSend.xml and
        // ClientRecv.xml; null means the Resources folder beside this program (copied from the game project).
        public Server(int port, string resourcesFolder = null)
        {
            requestedPort = port;
            resources = resourcesFolder ?? Path.Combine(AppContext.BaseDirectory, "Resources");
            string folder = Path.Combine(resources, "config", "socket");
            ReadRows(Path.Combine(folder, "ClientSend.xml"), row => sendById[row.id] = row);
            ReadRows(Path.Combine(folder, "ClientRecv.xml"), row => recvByName[row.name] = row);
            // The goods table: a new account's city holds its system buildings (XiTong), in a row
            // across the ground, and a new role carries its first gun (WuQi).
            XmlDocument goods = new XmlDocument();
            goods.XmlResolver = null;
            goods.Load(Path.Combine(folder, "..", "table", "shopGoodsList.xml"));
            foreach (XmlElement row in goods.DocumentElement.GetElementsByTagName("row"))
            {
                string kind = row.GetAttribute("goodsKind");
                if (kind == "XiTong")
                {
                    systemBuildings.Add("M" + (systemBuildings.Count + 1) + "#" + row.GetAttribute("goodsID") + "#1#" + (38 + systemBuildings.Count * 8) + "#85#0#1#");
                }
                else if (kind == "WuQi" && firstGun == null)
                {
                    firstGun = row.GetAttribute("goodsID");
                }
            }
        }

        public int Port { get; private set; }

        // The cmd of every order read so far, in order of arrival.
        public List<string> Received
        {
            get { lock (sync) { return new List<string>(received); } }
        }

        // Every order read so far as its decoded bean (null where ClientSend names no bean class), in order of
        // arrival, so that a caller can see what each order carried.
        public List<object> Orders
        {
            get { lock (sync) { return new List<object>(orders); } }
        }

        // Clients connected now.
        public int ClientCount
        {
            get { lock (sync) { return clients.Count; } }
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, requestedPort);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" };
            acceptThread.Start();
        }

        public void Stop()
        {
            running = false;
            try
            {
                if (listener != null)
                {
                    listener.Stop();
                }
            }
            catch (Exception)
            {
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

        // Closes every client connection (the client sees the server close it) and keeps listening.
        public void DropClients()
        {
            lock (sync)
            {
                foreach (TcpClient client in clients)
                {
                    client.Close();
                }
                clients.Clear();
            }
        }

        // Sends a reply the client did not ask for: the bean under the ClientRecv id of cmd.
        public void Push(string cmd, object bean)
        {
            OrderRow row;
            if (!recvByName.TryGetValue(cmd, out row))
            {
                throw new ArgumentException("no ClientRecv order " + cmd);
            }
            byte[] frame = Sockets.pack(row.id, ProtoBufUtil.toBytes(bean));
            lock (sync)
            {
                foreach (TcpClient client in clients)
                {
                    Write(client, frame);
                }
            }
        }

        static void ReadRows(string file, Action<OrderRow> add)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(file);
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                {
                    continue;
                }
                OrderRow row = new OrderRow();
                row.id = int.Parse(element.GetAttribute("id").Trim());
                row.name = element.GetAttribute("name").Trim();
                row.bean = element.GetAttribute("bean").Trim();
                add(row);
            }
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
                new Thread(() => ClientLoop(client)) { IsBackground = true, Name = "GameServer client" }.Start();
            }
        }

        void ClientLoop(TcpClient client)
        {
            connection = client;
            try
            {
                NetworkStream stream = client.GetStream();
                int id;
                byte[] payload;
                while (running && Sockets.readFrame(stream, out id, out payload))
                {
                    byte[] reply = Answer(id, payload);
                    if (reply != null)
                    {
                        Write(client, reply);
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (sync)
            {
                clients.Remove(client);
                sessions.Remove(client);
            }
            client.Close();
        }

        static void Write(TcpClient client, byte[] frame)
        {
            try
            {
                lock (client)
                {
                    client.GetStream().Write(frame, 0, frame.Length);
                }
            }
            catch (Exception)
            {
            }
        }

        // The reply frame for one order, or null when the order gets none.
        byte[] Answer(int id, byte[] payload)
        {
            OrderRow sendRow;
            if (!sendById.TryGetValue(id, out sendRow))
            {
                Console.WriteLine("GameServer: unknown order id " + id);
                return null;
            }
            object order = null;
            Type orderType = sendRow.bean == string.Empty ? null : beans.GetType("VelteLix." + sendRow.bean);
            if (orderType != null)
            {
                try
                {
                    order = payload.Length == 0 ? Activator.CreateInstance(orderType) : ProtoBufUtil.toObject(payload, orderType);
                }
                catch (Exception e)
                {
                    Console.WriteLine("GameServer: cannot read " + sendRow.name + " as " + sendRow.bean + ": " + e.Message);
                }
            }
            lock (sync)
            {
                received.Add(sendRow.name);
                orders.Add(order);
            }
            OrderRow recvRow;
            if (!recvByName.TryGetValue(sendRow.name, out recvRow))
            {
                Social(order, null);
                return null;
            }
            Type replyType = beans.GetType("VelteLix." + recvRow.bean);
            if (replyType == null)
            {
                Console.WriteLine("GameServer: no bean class " + recvRow.bean);
                return null;
            }
            object reply = Activator.CreateInstance(replyType);
            foreach (FieldInfo field in replyType.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.Name == "cmd" && field.FieldType == typeof(string))
                {
                    field.SetValue(reply, sendRow.name);
                    continue;
                }
                if (field.Name == "success")
                {
                    if (field.FieldType == typeof(string))
                    {
                        field.SetValue(reply, "Y");
                    }
                    else if (field.FieldType == typeof(bool))
                    {
                        field.SetValue(reply, true);
                    }
                    continue;
                }
                FieldInfo carried = order == null ? null : order.GetType().GetField(field.Name, BindingFlags.Public | BindingFlags.Instance);
                if (carried != null && field.FieldType.IsAssignableFrom(carried.FieldType) && carried.GetValue(order) != null)
                {
                    field.SetValue(reply, carried.GetValue(order));
                }
                else if (field.FieldType == typeof(string) && field.GetValue(reply) == null)
                {
                    field.SetValue(reply, string.Empty);
                }
            }
            Rank(order, reply);
            Accounts(order, reply);
            Owned(order, reply);
            Arms(order, reply);
            Social(order, reply);
            byte[] bytes = ProtoBufUtil.toBytes(reply);
            // A chat line goes to the others (Social), not back to its sender.
            return reply is ChatRecvBean ? null : Sockets.pack(recvRow.id, bytes);
        }

        // The score ranking: uploadScore keeps each name's best score, and qureyRank answers with
        // every kept score, highest first, and the asking name's score and place ("N" when it has none).
        void Rank(object order, object reply)
        {
            UploadScoreSendBean upload = order as UploadScoreSendBean;
            UploadScoreRecvBean uploaded = reply as UploadScoreRecvBean;
            if (upload != null && uploaded != null)
            {
                string name = upload.name ?? string.Empty;
                lock (sync)
                {
                    int best;
                    bool record = !scores.TryGetValue(name, out best) || upload.score > best;
                    if (record)
                    {
                        scores[name] = upload.score;
                    }
                    uploaded.isRecord = record ? "Y" : "N";
                    uploaded.highScore = scores[name];
                }
                return;
            }
            QueryRankSendBean query = order as QueryRankSendBean;
            QueryRankRecvBean ranking = reply as QueryRankRecvBean;
            if (query == null || ranking == null)
            {
                return;
            }
            List<ScoreRankBean> list = new List<ScoreRankBean>();
            lock (sync)
            {
                foreach (KeyValuePair<string, int> score in scores)
                {
                    list.Add(new ScoreRankBean { nickName = score.Key, score = score.Value });
                }
            }
            list.Sort((a, b) => b.score.CompareTo(a.score));
            ranking.scoreRankList = list;
            ranking.isRankUp = "N";
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].nickName == query.nickName)
                {
                    ranking.isRankUp = "Y";
                    ranking.score = list[i].score;
                    ranking.rank = i + 1;
                }
            }
        }

        // The accounts: createUid makes one (a uid, a session, its city with the system buildings
        // and a tile of the world map); createRole gives it its role kind, nick name and first
        // gun; login (user name and password) and login2 (uid and session) answer with the
        // account, login with a fresh session. A wrong password, an unknown account or an old
        // session is refused ("N" with a message). An account's city answers building_list and
        // attack_city, its role req_role_info, and the roles on the asked tiles request_city_list.
        void Accounts(object order, object reply)
        {
            lock (sync)
            {
                LoginRecvBean signIn = reply as LoginRecvBean;
                if (signIn != null)
                {
                    Account signedIn = SignIn(order);
                    signIn.success = signedIn == null ? "N" : "Y";
                    signIn.msg = signedIn == null ? "帐号或密码错误" : string.Empty;
                    if (signedIn != null)
                    {
                        signIn.uid = signedIn.uid;
                        signIn.sessionID = signedIn.sessionID;
                        signIn.nickName = signedIn.nickName ?? string.Empty;
                        signIn.roleKind = signedIn.roleKind ?? string.Empty;
                        signIn.level = 1;
                        signIn.gun = signedIn.gun ?? string.Empty;
                        sessions[connection] = signedIn;
                    }
                    return;
                }
                BuildingListSendBean cityOf = order as BuildingListSendBean;
                BuildingListRecvBean city = reply as BuildingListRecvBean;
                AttackCitySendBean attack = order as AttackCitySendBean;
                AttackCityRecvBean attacked = reply as AttackCityRecvBean;
                RequestRoleInfoSendBean roleOf = order as RequestRoleInfoSendBean;
                RequestRoleInfoRecvBean role = reply as RequestRoleInfoRecvBean;
                RequestCityListSendBean tiles = order as RequestCityListSendBean;
                RequestCityListRecvBean map = reply as RequestCityListRecvBean;
                Account account;
                if (city != null && accountsByUid.TryGetValue(cityOf.uid ?? string.Empty, out account))
                {
                    city.screenName = account.nickName ?? string.Empty;
                    city.roleKind = account.roleKind ?? string.Empty;
                    city.level = 1;
                    city.sceneList = account.buildings;
                }
                else if (attacked != null && accountsByUid.TryGetValue(attack.attackedUid ?? string.Empty, out account))
                {
                    Attacked(attacked, account);
                }
                else if (role != null && accountsByUid.TryGetValue(roleOf.uid ?? string.Empty, out account))
                {
                    // uid, gold, nick name, role kind, level, vip, reward, the eight clothes, gun,
                    // the gun fight's name, win, level and uid, head url and head type.
                    role.array = new List<string> { account.uid, "0", account.nickName ?? string.Empty, account.roleKind ?? string.Empty, "1", "0", "0", "", "", "", "", "", "", "", "", account.gun ?? string.Empty, "", "false", "0", "", "", "" };
                }
                else if (map != null && tiles.citys != null)
                {
                    map.cityList = new List<CityBean>();
                    foreach (Account kept in accountsByUid.Values)
                    {
                        if (kept.nickName != null && tiles.citys.Contains(kept.x * 1000 + kept.y))
                        {
                            map.cityList.Add(new CityBean { uid = kept.uid, x = kept.x, y = kept.y, type = "1", screenName = kept.nickName, level = 1, lastBattleUid = string.Empty, lastBattleScreenName = string.Empty, headPhotoUrl = "null" });
                        }
                    }
                }
            }
        }

        // What an account owns and spends (Owned.cs), its towers, guns, skills and training (Arms.cs), and
        // what passes between accounts (Social.cs).
        partial void Owned(object order, object reply);

        partial void Arms(object order, object reply);

        partial void Social(object order, object reply);

        // The reply to attack_city: the attacked account's city.
        static void Attacked(AttackCityRecvBean attacked, Account account)
        {
            attacked.uid = account.uid;
            attacked.screenName = account.nickName ?? string.Empty;
            attacked.roleKind = account.roleKind ?? string.Empty;
            attacked.level = 1;
            attacked.sceneList = account.buildings;
        }

        // The account that a sign-in order names, made or changed as the order says; null when
        // it is refused.
        Account SignIn(object order)
        {
            CreateUidSendBean create = order as CreateUidSendBean;
            CreateRoleSendBean role = order as CreateRoleSendBean;
            LoginSendBean login = order as LoginSendBean;
            Login2SendBean login2 = order as Login2SendBean;
            Account account;
            if (create != null)
            {
                int count = accountsByUid.Count;
                account = new Account { uid = "u" + (count + 1), password = create.password, sessionID = Guid.NewGuid().ToString("N"), buildings = new List<string>(systemBuildings), x = 1 + count % 5, y = 2 + count / 5 };
                accounts[create.userName ?? string.Empty] = account;
                accountsByUid[account.uid] = account;
                return account;
            }
            if (role != null && accountsByUid.TryGetValue(role.uid ?? string.Empty, out account) && account.password == role.password)
            {
                account.roleKind = role.roleKind;
                account.nickName = role.nickName;
                account.gun = firstGun;
                return account;
            }
            if (login != null && accounts.TryGetValue(login.userName ?? string.Empty, out account) && account.password == login.password)
            {
                account.sessionID = Guid.NewGuid().ToString("N");
                return account;
            }
            if (login2 != null && accountsByUid.TryGetValue(login2.uid ?? string.Empty, out account) && account.sessionID == login2.sessionID)
            {
                return account;
            }
            return null;
        }

    }
}
