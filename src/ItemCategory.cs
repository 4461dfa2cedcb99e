/// <summary>
/// The catalogue class of an item. ItemDatabaseConverter uploads its name as the PlayFab
/// ItemClass, and the loaders sort the player's inventory by comparing ItemClass with it.
/// </summary>
public enum ItemCategory
{
    Usable,
    Capture,
    Key,
    Artifacts
}
