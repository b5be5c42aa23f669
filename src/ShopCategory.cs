/// <summary>
/// The shop tabs; ShopGUI uses the value as the tab index and window id (1 to 4).
/// </summary>
public enum ShopCategory
{
    Null = 0,
    Weapon = 1,
    Skill = 2,
    Package = 3,
    Innate = 4,
}
