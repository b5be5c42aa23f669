using System.Collections;
using System.Reflection;
using UnityEngine;
using VelteLix;
using Xunit;

namespace Game.Tests
{
    public class WindowTests : Engine
    {
        private GameObject anchor;

        // As the program starts: the main camera, the 2D camera, "Anchor" for the windows, and
        // MainTick on "GlobalData", whose Start runs Main.init (the library map among it).
        public WindowTests()
        {
            // This runs at both ends of each test, so its effect holds whatever order the tests
            // run in.
            ForgetSingletons();
            GameObject mainCamera = new GameObject("Main Camera", typeof(Camera));
            // Camera.main finds a camera only by the "MainCamera" tag.
            mainCamera.tag = "MainCamera";
            GameData.ngui2DCamera = new GameObject("Camera", typeof(Camera));
            anchor = new GameObject("Anchor");
            new GameObject("GlobalData").AddComponent<MainTick>();
            // One frame runs MainTick's Start, and with it Main.init.
            EngineLoop.Frame();
        }

        public override void Dispose()
        {
            ForgetSingletons();
            base.Dispose();
        }

        [Fact]
        public void ModuleOpensItsWindowUnderAnchorWithTheNamedNodesBound()
        {
            CangKuModule module = CangKuModule.instance;

            // The view exists as soon as the instance is taken, with no show() call.
            CangKuView view = (CangKuView)module.view;
            Assert.Same(anchor.transform, view.gameObject.transform.parent);
            Assert.Equal("CangKuView", view.gameObject.name);
            Assert.Equal(-375f, view.gameObject.transform.localPosition.z);
            Assert.Same(GameObjectUtil.findChild(view.gameObject, "CloseButton"), view.CloseButton.gameObject);
            Assert.Same(GameObjectUtil.findChild(view.gameObject, "AllMoney"), view.AllMoney.gameObject);
            Assert.Same(GameObjectUtil.findChild(view.gameObject, "StoreFullProgressBar"), view.StoreFullProgressBar.gameObject);
            // Every public instance field must be bound, so a new public field without a matching
            // child node fails here.
            foreach (FieldInfo field in typeof(CangKuView).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Assert.True(field.GetValue(view) != null, field.Name + " is not bound");
            }
        }

        [Fact]
        public void ClickOnABoundButtonReachesTheModulesHandler()
        {
            CangKuModule module = CangKuModule.instance;
            module.show();
            CangKuView view = (CangKuView)module.view;
            Assert.True(module.isShow);
            Assert.True(view.gameObject.activeSelf);

            // Click reports whether the click was handled. The window closes only in later frames,
            // hence the wait.
            Assert.True(UICamera.Click(view.CloseButton.gameObject));

            Assert.True(RunUntil(() => !module.isShow, 10));
            Assert.False(view.gameObject.activeSelf);
        }

        [Fact]
        public void AlertShowsItsTextAndItsButtonClosesIt()
        {
            AlertModule alert = AlertModule.instance;
            string answer = null;
            // The listener is added before alert() so the button event cannot be missed.
            alert.addEventListener(Events.ALERT_EVENT, delegate(Events evt) { answer = (string)evt.data.get("button"); });

            alert.alert("金币不足");

            AlertView view = (AlertView)alert.view;
            Assert.True(alert.isShow);
            Assert.Equal("金币不足", view.AlertText.text);
            Assert.True(view.YesButton.gameObject.activeSelf);
            Assert.False(view.NoButton.gameObject.activeSelf);

            Assert.True(UICamera.Click("YesButton"));

            Assert.True(RunUntil(() => answer != null, 10));
            // The OK button reports "Y", and the cancel button reports "N".
            Assert.Equal("Y", answer);
            Assert.False(alert.isShow);
            Assert.False(view.gameObject.activeSelf);
        }

        [Fact]
        public void ConfirmShowsBothButtonsAndNoAnswersItsOwnMethod()
        {
            AlertModule alert = AlertModule.instance;
            string yes = null;
            string no = null;

            alert.confirm("退出游戏?", delegate(Events evt) { yes = (string)evt.data.get("button"); }, delegate(Events evt) { no = (string)evt.data.get("button"); });

            AlertView view = (AlertView)alert.view;
            Assert.True(view.NoButton.gameObject.activeSelf);
            Assert.True(UICamera.Click("NoButton"));
            Assert.True(RunUntil(() => no != null, 10));
            Assert.Equal("N", no);
            // Only the handler for the pressed button runs.
            Assert.Null(yes);
            Assert.False(alert.isShow);
        }

        [Fact]
        public void WaitingModuleClosesItselfAfterTenSeconds()
        {
            WaitingModule waiting = WaitingModule.instance;

            waiting.show();

            Assert.True(waiting.view.gameObject.activeSelf);
            // After 270 frames the window is still open, and it must close within 60 more, so the
            // close falls between frames 270 and 330.
            EngineLoop.Run(270);
            Assert.True(waiting.isShow);
            Assert.True(RunUntil(() => !waiting.isShow, 60));
            Assert.False(waiting.view.gameObject.activeSelf);
        }

        [Fact]
        public void ShowingWaitingAgainStartsItsTenSecondsAnew()
        {
            WaitingModule waiting = WaitingModule.instance;
            waiting.show();
            EngineLoop.Run(240);

            // The second show at frame 240 restarts the count. At frame 480 the window is still
            // open and it closes by 240 + 90 = 330 frames after the second show.
            waiting.show();

            EngineLoop.Run(240);
            Assert.True(waiting.isShow);
            Assert.True(RunUntil(() => !waiting.isShow, 90));
        }

        [Fact]
        public void MoveWithITweenCallsTheCompleteHandlerThroughITweenCallBack()
        {
            GameObject go = new GameObject("Arrow");
            IGameObject sprite = new IGameObject("Arrow", go);
            int completed = 0;

            sprite.move(new Vector3(30f, 0f, 0f), 1f, delegate(Events evt) { completed++; });

            EngineLoop.Run(15);
            // The move to x = 30 takes one second. After 15 frames it is partway, between 10 and
            // 20, and not yet complete.
            Assert.InRange(go.transform.position.x, 10f, 20f);
            Assert.Equal(0, completed);
            Assert.True(RunUntil(() => completed == 1, 30));
            Assert.Equal(new Vector3(30f, 0f, 0f), go.transform.position);
        }
    }
}
