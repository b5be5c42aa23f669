public enum ShouChongItemType
{
    Weapon,
    Item,
    item,
    gold,
    diamond,
    unLockChar
}
