using System.Collections.Generic;

/// <summary>
/// The gameplay fields of an item, the part ItemDatabaseConverter uploads to the PlayFab catalogue
/// as JSON; Items adds the client's visuals.
/// </summary>
[System.Serializable]
public class ItemsPlayFab
{
    public string Name;
    public string Information;
    public ItemCategory Type;

    [UnityEngine.Header("Consumable")]
    public ConsumableType ConsumableType;
    public int HPRecovery;
    public int HPRecovery_Percentage;
    public int EnergyRecover;
    public int EnergyRecover_Percentage;
    public List<NBMonProperties.StatusEffectInfo> AddStatusEffects;
    public List<NBMonProperties.StatusEffectInfo> RemovesStatusEffects;
    public string AddStatusEffectDescription;

    [UnityEngine.Header("Capture")]
    public CaptureItemType CaptureItemType;
    public float CaptureRate;

    [UnityEngine.Header("Artifact")]
    public ArtifactTier ArtifactTier;
    public ArtifactType ArtifactType;
    // The name of the passive in PassiveDatabase the equipped artifact gives.
    public string ArtifactEffect;
}
