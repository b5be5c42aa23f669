namespace VelteLix
{
    // A goods kind (a tab of the shop or build menu), ordered by goodsIndex; module names the
    // window that lists it ("building", "shop", "shibing").
    public class ShopGoodsKindBean
    {
        public string goodsKind;
        public string goodsName;
        public string icon;
        public string module;
        public int goodsIndex;
    }
}
