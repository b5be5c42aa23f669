/// <summary>
/// Helpers shared by the purchase panels.
/// </summary>
public static class CommonTools
{
    /// <summary>
    /// Called after gold or diamonds were spent or granted outside the normal flow: every money
    /// label listening to PlayerStoreData is told the current amounts, and the save is written.
    /// </summary>
    public static void UpdateToken()
    {
        CommonFunction.refreshMoney();
        PlayerStoreData.Instance.SaveData();
    }
}
