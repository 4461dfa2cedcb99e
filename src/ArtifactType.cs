/// <summary>
/// None: an artifact that cannot be equipped from the NBMon menu. Shared_Item: one the player's
/// inventory equips at battle start (PlayerManagerPrefab.GenerateSharedArtifactsIntoPlayer).
/// </summary>
public enum ArtifactType
{
    None,
    Shared_Item
}
