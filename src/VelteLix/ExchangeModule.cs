/*
 * Runs the exchange window as a lazily created singleton. Construction builds the view, adds 20
 * ExchangeItem rows to its scroll view, and preselects the GoodsMuCai button. show and hide do
 * nothing beyond the base behaviour.
 */
using UnityEngine;
using ProtoBuf;
namespace VelteLix
{
    public class ExchangeModule:ModuleInterfaceNGUI
    {
        private static ExchangeModule _instance;

        private ExchangeView _root;

        private NGUIScrollView _scrollView;

        public ExchangeModule()
        {
            init();
        }

        public static ExchangeModule instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ExchangeModule();
                }
                return _instance;
            }
        }

        private void init()
        {
            initWindow("ExchangeView");
            _root = (ExchangeView)view;
            _scrollView = new NGUIScrollView(_root.Grid, false);
            // The rows are created once at construction and are not rebuilt on later shows.
            for (int i = 0; i < 20; i++)
            {
                _scrollView.addElement("ExchangeItem");
            }
            _root.GoodsMuCaiButton.selected = true;
        }

        public override void show()
        {
            base.show();
        }

        public override void hide()
        {
            base.hide();
        }
    }
}
