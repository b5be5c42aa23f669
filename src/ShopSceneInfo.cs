/// <summary>
/// What the shop opens on: a tab and, when not 0, the item to select there. The shop clears the
/// item once it has used it.
/// </summary>
public class ShopSceneInfo
{
    public ShopCategory defaultCategory = ShopCategory.Weapon;
    public int defaultItemID = 0;
}
