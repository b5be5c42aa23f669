/// <summary>
/// default(WarnType) is BuyConfirmation, the first member.
/// </summary>
public enum WarnType
{
    BuyConfirmation,
    NotEnought
}
