/// <summary>
/// Outcomes of a purchase; BuyButton goes on only after Success or AlreadyInInventory.
/// </summary>
public enum PurchaseResult
{
    Success,
    WrongType,
    NotEnoughGold,
    AlreadyInInventory,
    LowLevel,
}
