/// <summary>
/// Groups three enums naming action effects, who an action hits, and AI targeting.
/// </summary>
public class ActionType
{
    public enum Action
    {
       Damage,StatusChange,
    } 

    public enum Target
    {
        One,AllEnemy,All,EveryoneExceptMe
    }

    public enum AITarget
    {
        ToMyself,ToTeamMate,ToEnemy,
    }
}
