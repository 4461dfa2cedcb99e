/// <summary>
/// An artifact's tier; NBMonUICanvas_Manager turns it into artifact power (E and D cost 1 up to
/// S costing 5).
/// </summary>
public enum ArtifactTier
{
    E,
    D,
    C,
    B,
    A,
    S
}
