/// <summary>
/// The kinds a monster's save data is built from: gender, the stats a change can aim at, and the
/// status effects with their counters.
/// </summary>
public class NBMonProperties
{
    public enum Gender
    {
        Male,
        Female
    }

    public enum StatsType
    {
        Hp,
        Energy,
        Attack,
        Defense,
        SpecialAttack,
        SpecialDefense,
        Speed
    }

    // StatusEffectLogic tests the names "Paralyzed" and "Frozen" and keeps hp above 0 for poison.
    public enum StatusEffect
    {
        Paralyzed,
        Frozen,
        Poisoned
    }

    /// <summary>
    /// One status effect on a monster: turns left in counter and how many times it is stacked.
    /// </summary>
    [System.Serializable]
    public class StatusEffectCountGroup
    {
        public StatusEffect statusEffect;
        public int counter;
        public int stacks;

        public StatusEffectCountGroup(StatusEffect statusEffect, int counter, int stacks)
        {
            this.statusEffect = statusEffect;
            this.counter = counter;
            this.stacks = stacks;
        }
    }

    /// <summary>
    /// A status effect a skill or item gives: for countAmmount turns, with triggerChance in
    /// percent, adding stackAmount stacks.
    /// </summary>
    [System.Serializable]
    public class StatusEffectInfo
    {
        public StatusEffect statusEffect;
        public int countAmmount;
        public int triggerChance;
        public int stackAmount;
    }
}
