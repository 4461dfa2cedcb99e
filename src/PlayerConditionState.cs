/// <summary>
/// The player's life state as RespawnerScript moves it: Alive, Death, then OnRespawn until back.
/// </summary>
public enum PlayerConditionState
{
    Alive,
    Death,
    OnRespawn
}
