/// <summary>
/// What a token offer sells, and what it is paid with.
/// </summary>
public enum BuyItemType
{
    Gold,
    Diamond,
    Item,
    Weapon,
}
