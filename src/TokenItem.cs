/// <summary>
/// Data holder for one shop offer: the item and how many are bought per purchase, whether it is a
/// limited-time discount, and which token type and amount pay for it. Each property only reads or
/// writes its backing field with no checks, so zero or negative counts pass through unchanged.
/// </summary>
public class TokenItem {

    private int id; //购买物品的ID
    private BuyItemType buyItemType; //购买物品的种类
    private int buyItemNum; //购买物品单次购买的数量
    private bool _preferential;//是否是有优惠且限时的·
    private BuyItemType payTokenType; //购买需要消耗的代币种类
    private int payTokenNum;//购买物品需要消耗的代币的量
    public int Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public BuyItemType BuyItemType
    {
        get
        {
            return buyItemType;
        }

        set
        {
            buyItemType = value;
        }
    }

    public int BuyItemNum
    {
        get
        {
            return buyItemNum;
        }

        set
        {
            buyItemNum = value;
        }
    }

    public bool Preferential
    {
        get
        {
            return _preferential;
        }

        set
        {
            _preferential = value;
        }
    }

    public BuyItemType PayTokenType
    {
        get
        {
            return payTokenType;
        }

        set
        {
            payTokenType = value;
        }
    }

    public int PayTokenNum
    {
        get
        {
            return payTokenNum;
        }

        set
        {
            payTokenNum = value;
        }
    }
}
