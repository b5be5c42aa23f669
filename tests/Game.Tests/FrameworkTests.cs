using UnityEngine;
using VelteLix;
using Xunit;

namespace Game.Tests
{
    public class FrameworkTests : Engine
    {
        private GameServer.Server server;

        public override void Dispose()
        {
            if (GameData.socket != null)
            {
                GameData.socket.close();
            }
            if (server != null)
            {
                server.Dispose();
            }
            base.Dispose();
        }

        private void StartMainTick()
        {
            new GameObject("GlobalData").AddComponent<MainTick>();
            EngineLoop.Frame();
        }

        [Fact]
        public void DispatchIsQueuedUntilRunMethodDrainsIt()
        {
            EventDispatcher dispatcher = new EventDispatcher();
            int calls = 0;
            dispatcher.addEventListener("ping", delegate(Events evt) { calls++; });
            Events ping = new Events();
            ping.type = "ping";

            dispatcher.dispatch(ping);
            Assert.Equal(0, calls);
            EventDispatcher.runMethod(1f);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void MainTickStartFillsTheOrderMaps()
        {
            GameData.clientRecvMap = null;
            GameData.clientSendMap = null;

            StartMainTick();

            Assert.Equal("ChangeTax", ((OrderXMLBean)GameData.clientRecvMap.get("changeTax")).process);
            Assert.NotNull(GameData.clientSendMap.get("changeTax"));
            Assert.NotNull(GameData.socket);
        }

        [Fact]
        public void RepeatingTimerFiresThroughTick()
        {
            StartMainTick();
            Timer timer = new Timer(100, 3);
            int fired = 0;
            timer.addEventListener(Events.TIMER, delegate(Events evt) { fired++; });
            timer.start();

            EngineLoop.Run(60);

            Assert.Equal(3, fired);
            Assert.False(timer.running);
        }

        [Fact]
        public void RemoveAllEventsAlsoStopsTheEnterFrameListenersThatTheTickKeeps()
        {
            StartMainTick();
            Timer timer = new Timer(100, 0);
            timer.start();
            EngineLoop.Run(30);
            int count = timer.currentCount;
            Assert.True(count > 0);

            timer.removeAllEvents();
            EngineLoop.Run(30);

            Assert.Equal(count, timer.currentCount);
        }

        [Fact]
        public void BarrierKeepsOnlyItsWaveSectionsAsWaves()
        {
            BarrierBean barrier = new BarrierParser().parserBarrier("<barriers><barrier name=\"B\">"
                + "<wave delay=\"5\"><group name=\"R_XueYuXiongRen\" count=\"2\" outDelay=\"1\"/></wave>"
                + "<boss/></barrier></barriers>");

            BarrierWaveBean wave = Assert.IsType<BarrierWaveBean>(Assert.Single(barrier.waveList));
            Assert.Equal(5f, wave.delay);
        }

        // The handlers answer through windows, which open under the scene's Anchor.
        private void ConnectToServer()
        {
            server = new GameServer.Server(0);
            server.Start();
            Sockets.serverPort = server.Port;
            new GameObject("Anchor");
            GameData.ngui2DCamera = new GameObject("Camera", typeof(Camera));
            StartMainTick();
        }

        [Fact]
        public void OrderComesBackToTheHandlerThatClientRecvNames()
        {
            ConnectToServer();
            GameData.mainRole.tax = 99;
            ChangeTaxSendBean order = new ChangeTaxSendBean();
            order.cmd = "changeTax";

            GameData.socket.send(order);

            Assert.True(RunUntil(() => GameData.mainRole.tax == 0));
            Assert.Contains("changeTax", server.Received);
            Assert.True(Logged("cmd:changeTax"));
        }

        [Fact]
        public void ReplyWithUnknownCmdTakesTheErrorPath()
        {
            ConnectToServer();
            GameData.socket.send(new KeepActiveSendBean { cmd = "keep_active" });
            Assert.True(RunUntil(() => server.ClientCount == 1));
            GameData.mainRole.tax = 99;

            server.Push("changeTax", new ChangeTaxRecvBean { cmd = "noSuchOrder", success = "Y" });

            Assert.True(RunUntil(() => Logged("cmd:noSuchOrder"), 100));
            EngineLoop.Run(5);
            Assert.True(Logged("Object reference not set"));
            Assert.Equal(99, GameData.mainRole.tax);
        }
    }
}
