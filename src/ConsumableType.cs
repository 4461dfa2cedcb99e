/// <summary>
/// Where a usable item can be used: anywhere, or only in battle (the NBMon menu refuses those).
/// </summary>
public enum ConsumableType
{
    Anywhere,
    BattleOnly
}
