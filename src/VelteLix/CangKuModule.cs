/*
 * Runs the warehouse window, a lazily created singleton where the player picks one of seven goods,
 * sets a quantity and a unit price with step buttons, sees the total, and sends a sell_goods
 * request. The quantity and price live in two labels; the step buttons write them, while
 * initSellMoney and sellGoodsClick parse them back. _selectKind and _selectCount carry the chosen
 * good between goodsClick and the handlers. initData, called from each show, resets the selection
 * to the first good, and a timer runs only while the window is shown and recomputes the total.
 */
using UnityEngine;
using ProtoBuf;
namespace VelteLix
{
    public class CangKuModule : ModuleInterfaceNGUI
    {
        private static CangKuModule _instance;

        private CangKuView _root;

        /// <summary>
        /// Stock of the selected good, truncated to a whole number. It is both the upper bound for
        /// the quantity and the base of its step size.
        /// </summary>
        private float _selectCount;

        /// <summary>
        /// Set by the price buttons and goodsClick. The sell request reads the price label, not
        /// this field.
        /// </summary>
        private float _selectPrice;

        /// <summary>
        /// Background sprite of the highlighted goods panel. It is dimmed to 0.6 alpha while
        /// selected and set back to 1 when another panel is chosen or initData resets the
        /// selection.
        /// </summary>
        private UISprite _selectBG;

        private Timer _timer;

        /// <summary>
        /// Lower-cased panel name without "Panel", for example "muban". It is sent as the kind of
        /// the sell request.
        /// </summary>
        private string _selectKind = string.Empty;

        public CangKuModule()
        {
            init();
        }

        /// <summary>
        /// The first access builds the window, because the constructor calls init.
        /// </summary>
        public static CangKuModule instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CangKuModule();
                }
                return _instance;
            }
        }

        private void init()
        {
            initWindow("CangKuView");
            _root = (CangKuView)view;
            _root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, closeClick);
            // All seven goods panels share goodsClick, which tells them apart by the clicked
            // object's name.
            _root.addEvent(_root.MuBanPanel, Events.MOUSE_CLICK, goodsClick);
            _root.addEvent(_root.TiePanel, Events.MOUSE_CLICK, goodsClick);
            _root.addEvent(_root.NiuPiPanel, Events.MOUSE_CLICK, goodsClick);
            _root.addEvent(_root.XiaoMaiPanel, Events.MOUSE_CLICK, goodsClick);
            _root.addEvent(_root.MianFenPanel, Events.MOUSE_CLICK, goodsClick);
            _root.addEvent(_root.MianBaoPanel, Events.MOUSE_CLICK, goodsClick);
            _root.addEvent(_root.NaiLaoPanel, Events.MOUSE_CLICK, goodsClick);
            _root.addEvent(_root.GoodsAddButton, Events.MOUSE_CLICK, addGoodsClick);
            _root.addEvent(_root.GoodsDelButton, Events.MOUSE_CLICK, delGoodsClick);
            _root.addEvent(_root.MoneyAddButton, Events.MOUSE_CLICK, addMoneyClick);
            _root.addEvent(_root.MoneyDelButton, Events.MOUSE_CLICK, delMoneyClick);
            _root.addEvent(_root.SellGoodsButton, Events.MOUSE_CLICK, sellGoodsClick);
            // Started in show and stopped in hide. Each TIMER event recomputes the total.
            _timer = new Timer(1000, 0);
            _timer.addEventListener(Events.TIMER, timerHandler);
        }

        public override void show()
        {
            base.show();
            _timer.start();
            initData();
        }

        
        public override void hide()
        {
            base.hide();
            _timer.stop();
        }

        private void timerHandler(Events evt)
        {
            initSellMoney();
        }

        private void addGoodsClick(Events evt)
        {
            UILabel selectCount = _root.GoodsSellCount.label;
            float cnt = StringUtil.chgFloat(selectCount.text);
            // The step is one twentieth of the stock. With a stock of 100 and a label of 40, the
            // result is 45. The value is then clamped to the range from 0 to the stock.
            cnt += _selectCount / 20f;
            if (cnt > _selectCount)
            {
                cnt = _selectCount;
            }
            if (cnt < 0)
            {
                cnt = 0;
            }
            // The value is truncated toward zero so the label always shows a whole number.
            cnt = (int)cnt;
            selectCount.text = cnt + "";
            initSellMoney();
        }

        private void delGoodsClick(Events evt)
        {
            UILabel selectCount = _root.GoodsSellCount.label;
            float cnt = StringUtil.chgFloat(selectCount.text);
            // Same clamping as the add button. With a stock of 100, a label of 40 becomes 35, and
            // 3 becomes -2, which is clamped to 0.
            cnt -= _selectCount / 20f;
            if (cnt > _selectCount)
            {
                cnt = _selectCount;
            }
            if (cnt < 0)
            {
                cnt = 0;
            }
            cnt = (int)cnt;
            selectCount.text = cnt + "";
            initSellMoney();
        }

        private void addMoneyClick(Events evt)
        {
            UILabel selectCount = _root.MoneySellCount.label;
            float cnt = StringUtil.chgFloat(selectCount.text);
            // The price moves in steps of 10 and has no upper bound. For example, 25 becomes 35.
            cnt += 10;
            if (cnt <0)
            {
                cnt = 0;
            }
            cnt = (int)cnt;
            selectCount.text = cnt + "";
            _selectPrice = cnt;
            initSellMoney();
        }

        private void delMoneyClick(Events evt)
        {
            UILabel selectCount = _root.MoneySellCount.label;
            float cnt = StringUtil.chgFloat(selectCount.text);
            // Only the lower bound applies: 5 becomes -5, which is clamped to 0.
            cnt -= 10;
            if (cnt < 0)
            {
                cnt = 0;
            }
            cnt = (int)cnt;
            selectCount.text = cnt + "";
            _selectPrice = cnt;
            initSellMoney();
        }

        private void goodsClick(Events evt)
        {
            GameObject go= (GameObject)evt.data.get("go");
            if (go ==null)
            {
                return;
            }
            // Derives the kind from the panel's name. "TiePanel" gives "Tie", which must match a
            // "TieCount" element and becomes the kind "tie".
            string name = go.name.Replace("Panel",string.Empty);
            GameObject goOther = _root.getElementGo(name + "Count");
            // Any early return below leaves the previous selection and labels untouched.
            if (goOther ==null)
            {
                return;
            }
            
            GameObject goBG = GameObjectUtil.findChild(go, "BG");
            if (goBG == null)
            {
                return;
            }
            CangKuBean bean = GameData.mainRole.cangKu;
            if (bean == null)
            {
                return;
            }
            // Restores the old highlight before dimming the new one, so only one panel looks
            // selected.
            if (_selectBG != null)
            {
                _selectBG.alpha = 1.0f;
            }
            UISprite spr = goBG.GetComponent<UISprite>();
            _selectBG = spr;
            _selectBG.alpha = 0.6f;
            string tmp = string.Empty;
            _selectKind = name.ToLower();
            _selectCount = 0;
            // A name that matches none of the seven kinds leaves the stock at 0 and the kind label
            // empty.
            if (_selectKind == "muban")
            {
                _selectCount = bean.muBanCount;
                tmp = "木板";
            }
            else if (_selectKind == "tie")
            {
                _selectCount = bean.tieCount;
                tmp = "铁";
            }
            else if (_selectKind == "niupi")
            {
                _selectCount = bean.niuPiCount;
                tmp = "牛皮";
            }
            else if (_selectKind == "xiaomai")
            {
                _selectCount = bean.xiaoMaiCount;
                tmp = "小麦";
            }
            else if (_selectKind == "mianfen")
            {
                _selectCount = bean.mianFenCount;
                tmp = "面粉";
            }
            else if (_selectKind == "mianbao")
            {
                _selectCount = bean.mianBaoCount;
                tmp = "面包";
            }
            else if (_selectKind == "nailao")
            {
                _selectCount =bean.naiLaoCount;
                tmp = "奶酪";
            }
            // Selecting a good sets the quantity to its full stock and the price and total to 0.
            _selectCount = (int)_selectCount;
            _selectPrice = 0;
            _root.SellGoodsKindLabel.text = tmp;
            _root.GoodsSellCount.label.text = _selectCount + "";
            _root.MoneySellCount.label.text = _selectPrice + "";
            _root.AllMoney.text = "0";
            initSellMoney();
        }

        public void initData()
        {
            CangKuBean bean = GameData.mainRole.cangKu;
            if (bean == null)
            {
                return;
            }
            _root.SliverCount.text = GameData.mainRole.goldMoney + "";
            _root.GoldCount.text = GameData.mainRole.diamondMoney + "";
            _root.StoreFullCount.text = bean.maxCount + "";
            // Fills the bar with the ratio of used space to maximum space.
            _root.StoreFullProgressBar.barSize = bean.currentCount / bean.maxCount;
            _root.MuBanCount.text =(int)bean.muBanCount + "";
            _root.TieCount.text = (int)bean.tieCount + "";
            _root.NiuPiCount.text = (int)bean.niuPiCount + "";
            _root.XiaoMaiCount.text = (int)bean.xiaoMaiCount + "";
            _root.MianFenCount.text =(int)bean.mianFenCount + "";
            _root.MianBaoCount.text =(int)bean.mianBaoCount + "";
            _root.NaiLaoCount.text =(int)bean.naiLaoCount + "";
            _root.SellGoodsKindLabel.text = "木材";
            // These defaults match what goodsClick would set for "muban": full stock, price 0 and
            // total 0.
            _root.GoodsSellCount.label.text = (int)bean.muBanCount + "";
            _root.MoneySellCount.label.text = "0";
            _root.AllMoney.text = "0";
            // The first good becomes the selected kind and any earlier highlight is cleared.
            if (_selectBG != null)
            {
                _selectBG.alpha = 1.0f;
                _selectBG = null;
            }
            _selectKind = "muban";
            _selectCount = bean.muBanCount;
            initSellMoney();
        }

        /// <summary>
        /// Multiplies the parsed quantity and price labels and shows the product truncated. For
        /// example, 45 × 12 shows 540.
        /// </summary>
        private void initSellMoney()
        {
            UILabel selectCount = _root.GoodsSellCount.label;
            string str = StringUtil.chgSpace(selectCount.text);
            // If either label, after chgSpace, contains "|", the total is left unchanged.
            int tmp = str.IndexOf("|");
            if (tmp >= 0)
            {
                return;
            }
            float selCnt = StringUtil.chgFloat(str);
            UILabel goodsPrice = _root.MoneySellCount.label;
            string str1= StringUtil.chgSpace(goodsPrice.text);
             tmp = str1.IndexOf("|");
            if (tmp >= 0)
            {
                return;
            }
            float selPrice = StringUtil.chgFloat(str1);
            float selMoney = selCnt * selPrice;
            _root.AllMoney.text = (int)selMoney + "";
        }

        /// <summary>
        /// Reads the quantity and price from the labels with the same parsing as initSellMoney. It
        /// then sends them with the selected kind.
        /// </summary>
        private void sellGoodsClick(Events evt)
        {
            UILabel selectCount = _root.GoodsSellCount.label;
            string str = StringUtil.chgSpace(selectCount.text);
            int tmp = str.IndexOf("|");
            if (tmp >= 0)
            {
                return;
            }
            float selCnt = StringUtil.chgFloat(str);
            UILabel goodsPrice = _root.MoneySellCount.label;
            string str1 = StringUtil.chgSpace(goodsPrice.text);
            tmp = str1.IndexOf("|");
            if (tmp >= 0)
            {
                return;
            }
            float selPrice = StringUtil.chgFloat(str1);
            // A zero quantity or price shows an alert and sends nothing.
            if (selPrice == 0||selCnt==0)
            {
                PushMessageModule.instance.alert("总价为零");
                return;
            }
            SellGoodsSendBean sendBean = new SellGoodsSendBean();
            sendBean.cmd = "sell_goods";
            sendBean.kind = _selectKind;
            sendBean.goodsCount =selCnt;
            sendBean.price = selPrice;
            send(sendBean);
        }

        /// <summary>
        /// hide also stops the timer.
        /// </summary>
        private void closeClick(Events evt)
        {
            hide();
        }
    }
}
