/// <summary>
/// Revive outcomes; only Success revives the car, and AllUsed brings the finish window.
/// </summary>
public enum ReviveStatus
{
    Success,
    NoGold,
    AllUsed,
}
