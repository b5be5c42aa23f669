using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using VelteLix;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Test helper for the VelteLix city and its modules: the game server stand-in on 127.0.0.1,
    /// which the client's socket reaches, the city's start, and the clicks, taps and answers that the
    /// tests wait for.
    /// </summary>
    public abstract class ServerEngine : Engine
    {
        protected GameServer.Server server;

        protected ServerEngine()
        {
            AiInterface.FightRoleAIStart = false;
            ForgetSingletons();
            server = new GameServer.Server(0);
            server.Start();
            Sockets.serverPort = server.Port;
        }

        public override void Dispose()
        {
            if (GameData.socket != null)
            {
                GameData.socket.close();
            }
            server.Dispose();
            Sockets.serverPort = 0;
            AiInterface.FightRoleAIStart = false;
            ForgetSingletons();
            base.Dispose();
        }

        // The city's start (host/SceneTable's City scene): its kept objects, MainTick's Main.init
        // and CityStart, which opens the sign-in window; the city's scenes load as in a run.
        protected static void StartCity()
        {
            SceneTable.Install();
            SceneTable.Start("City");
            EngineLoop.Frame();
        }

        // A new device's quick start, as the city starts: the account is made, its role (Lily) picked, and the
        // home city opens with the purse that the sign-in carries.
        protected void SignUp()
        {
            StartCity();
            Click(GameObjectUtil.findChild(GameObject.Find("LoginNoIDView"), "LoginButton"));
            Answered("createUid");
            GameObject selectRole = GameObject.Find("SelectRoleView");
            GameObjectUtil.findChild(selectRole, "Input").GetComponent<UIInput>().label.text = "Lily";
            Click(GameObjectUtil.findChild(selectRole, "OkButton"));
            Answered("building_list");
        }

        // The first goods of a shop tab, bought from the purse.
        protected void BuyFirst(GameObject tab)
        {
            ShopModule.instance.show();
            ShopView view = (ShopView)ShopModule.instance.view;
            Click(tab);
            Click(view.GoodsListPanel.transform.GetChild(0).gameObject);
            Click(view.SilverBuyButton.gameObject);
            Click(GameObject.Find("YesButton"));
            Answered("buy");
        }

        // A click, and the frames that its queued event needs to reach the handler.
        protected static void Click(GameObject button)
        {
            Assert.True(UICamera.Click(button), button.name + " not clickable");
            EngineLoop.Run(2);
        }

        // Runs frames until the server has read cmd and the client has handled its reply.
        protected void Answered(string cmd)
        {
            Assert.True(RunUntil(() => server.Received.Contains(cmd) && Logged("cmd:" + cmd)), cmd + " not answered");
            EngineLoop.Run(2);
        }

        // The orders of that bean class that the server has read, in order.
        protected List<T> Orders<T>()
        {
            List<T> orders = new List<T>();
            foreach (object order in server.Orders)
            {
                if (order is T)
                {
                    orders.Add((T)order);
                }
            }
            return orders;
        }

        // A line that PushMessageModule pops up.
        protected static bool Pushed(string text)
        {
            Transform container = ((PushMessageView)PushMessageModule.instance.view).PopUpContainer.transform;
            for (int i = 0; i < container.childCount; i++)
            {
                if (container.GetChild(i).GetComponent<UILabel>().text == text)
                {
                    return true;
                }
            }
            return false;
        }

        // A finger that touches the screen over that point and lifts in the next frame.
        protected static void Tap(Vector3 world)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(world);
            Touch touch = new Touch();
            touch.position = new Vector2(screen.x, screen.y);
            touch.phase = TouchPhase.Began;
            Input.SetTouches(touch);
            EngineLoop.Frame();
            Input.SetTouches();
            EngineLoop.Frame();
        }

        // A second signed-in client on a plain socket (GameData is the first client's), with the client's own
        // framing: an order goes out under its ClientSend id, and Reply reads up to the frame of a cmd's ClientRecv id.
        protected sealed class Peer : IDisposable
        {
            readonly TcpClient client;
            public string uid;

            public Peer(int port, string userName, string nickName)
            {
                client = new TcpClient("127.0.0.1", port);
                client.ReceiveTimeout = 5000;
                Send(new CreateUidSendBean { cmd = "createUid", userName = userName, password = "pw" });
                uid = Reply<LoginRecvBean>("createUid").uid;
                Send(new CreateRoleSendBean { cmd = "createRole", uid = uid, password = "pw", roleKind = "Male", nickName = nickName });
                Reply<LoginRecvBean>("createRole");
            }

            public void Send(object order)
            {
                byte[] frame = Sockets.pack(((OrderXMLBean)GameData.clientSendMap.get(ClassUtil.getFieldValue(order, "cmd"))).id, ProtoBufUtil.toBytes(order));
                client.GetStream().Write(frame, 0, frame.Length);
            }

            public T Reply<T>(string cmd)
            {
                int want = ((OrderXMLBean)GameData.clientRecvMap.get(cmd)).id;
                int id;
                byte[] payload;
                do
                {
                    Assert.True(Sockets.readFrame(client.GetStream(), out id, out payload), cmd + " not answered");
                }
                while (id != want);
                return (T)ProtoBufUtil.toObject(payload, typeof(T));
            }

            // The server answers a connection's orders in turn: once a rank query is answered, so are the orders
            // sent before it.
            public void Answered()
            {
                Send(new RankSendBean { cmd = "rankHandler" });
                Reply<RankRecvBean>("rankHandler");
            }

            public void Dispose()
            {
                client.Close();
            }
        }
    }
}
