using UnityEngine;

/// <summary>
/// The pay-to-unlock panel, turned into the endless-mode or the level variant with its price in
/// diamonds.
/// </summary>
public class PayForUnlockBasis : MonoBehaviour
{
    public UILabel describeLabel;
    public UILabel priceLabel;

    private UnlockClass unlock = new UnlockClass();

    public void ConvertToEndlessPanel(int payCount)
    {
        Convert(UnlockType.Endless, payCount, StaticGameScripts.GetSceneScript("SelectLevel").GetScript("UnlockEndlessGameMode"));
    }

    public void ConvertToAssignPanel(int payCount)
    {
        Convert(UnlockType.AssignScene, payCount, StaticGameScripts.GetSceneScript("SelectLevel").GetScript("StarUnlockAlert"));
    }

    private void Convert(UnlockType type, int payCount, string describe)
    {
        unlock.UnlockType = type;
        unlock.PayCount = payCount;
        describeLabel.text = describe;
        priceLabel.text = "X" + payCount;
    }
}
