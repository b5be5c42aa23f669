/*
 * Window wrapper with thirty-six UI fields, covering a goods list, a sell section and a top strip.
 * The constructor sets the node list, whose ampersand-separated names match the fields one for one
 * in declaration order. It then sets the window name and calls init once both are in place.
 */
using Object = UnityEngine.Object;
namespace VelteLix;

public class CangKuView : NUIInterface
{
    public UIPanel FillContainer;
    public UIImageButton CloseButton;
    public UIPanel GoodsPanel;
    public UIPanel ListPanel;
    /// <summary>
    /// Seven panel and count-label pairs follow, from MianBaoPanel through MianFenCount, with each
    /// panel declared directly before its own count label.
    /// </summary>
    public UIPanel MianBaoPanel;
    public UILabel MianBaoCount;
    public UIPanel NiuPiPanel;
    public UILabel NiuPiCount;
    public UIPanel TiePanel;
    public UILabel TieCount;
    public UIPanel MuBanPanel;
    public UILabel MuBanCount;
    public UIPanel NaiLaoPanel;
    public UILabel NaiLaoCount;
    public UIPanel XiaoMaiPanel;
    public UILabel XiaoMaiCount;
    public UIPanel MianFenPanel;
    public UILabel MianFenCount;
    /// <summary>
    /// Sell section: add and delete buttons for money and goods, two UIInput fields for typed
    /// counts, and labels for the goods kind and AllMoney.
    /// </summary>
    public UIPanel SellPanel;
    public UIImageButton MoneyAddButton;
    public UIImageButton GoodsAddButton;
    public UIImageButton MoneyDelButton;
    public UIImageButton GoodsDelButton;
    public UISprite SellGoodsBG;
    public UIImageButton SellGoodsButton;
    public UIInput GoodsSellCount;
    public UILabel SellGoodsKindLabel;
    public UILabel AllMoney;
    public UIInput MoneySellCount;
    public UISprite ViewBG;
    /// <summary>
    /// Top strip: a store fill label with a UIScrollBar, an icon, and the SliverCount and GoldCount
    /// labels.
    /// </summary>
    public UIPanel TopPanel;
    public UILabel StoreFullCount;
    public UIScrollBar StoreFullProgressBar;
    public UISprite StoreIcon;
    public UILabel SliverCount;
    public UILabel GoldCount;

    public CangKuView()
    {
        _nodeNames = "FillContainer&CloseButton&GoodsPanel&ListPanel&MianBaoPanel&MianBaoCount&NiuPiPanel&NiuPiCount&TiePanel&TieCount&MuBanPanel&MuBanCount&NaiLaoPanel&NaiLaoCount&XiaoMaiPanel&XiaoMaiCount&MianFenPanel&MianFenCount&SellPanel&MoneyAddButton&GoodsAddButton&MoneyDelButton&GoodsDelButton&SellGoodsBG&SellGoodsButton&GoodsSellCount&SellGoodsKindLabel&AllMoney&MoneySellCount&ViewBG&TopPanel&StoreFullCount&StoreFullProgressBar&StoreIcon&SliverCount&GoldCount";
        _windowName = "CangKuView";
        init();
    }
}
