using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Computes stats for every team member on TargetNBMonInformation's TeamManager whose monsterId
/// equals a database monsterName. Members with no match are left unchanged.
/// </summary>
public class NBMonStatsCalculation : MonoBehaviour
{
    #region Properties

    [Header("Default Components")]
    public GameObject TargetNBMonInformation; //The target need to get transfer to this script to get the NBMon informations

    public NBMonDatabase MonsterDataBase; //The NBMon Database that contains the Base Stats and maybe soon the Attack Moves

    [Header("WildNBMon's Team Condition")]
    public int WildNBMonLevelRange; //The level different of the Wild Monster Pokemon when generating their level

    public bool WildNBMonTeam; //If this character is a Wild Monster (Hostile Character) then it will random generate their potential  values that contain HP, Energy , Attack , SpecialAttack, Defense, SpecialDefense, and Accuracy.

    [Header("EXPTableGenerator")]
    public EXPTableGenerator EXPTableGeneratorPrefab; //Leveling Up Table Generator that will generate the exp required  depends on the NBMon's Level

    [Header("Json String Of TargetNBMonInformation Team")]
    public string JsonString; //The Json String of TargetNBMonInformation

    public bool DoJsonConvert; //Debug Purpose Only

    #endregion

    #region Player Monster Stats Calculation

    /// <summary>
    /// The order matters. Wild values are rolled first so that CalculateStats uses the new level
    /// and potentials. The JSON is taken last so it carries the computed stats.
    /// </summary>
    private void Awake()
    {
        //If this character is a Wild Monster (Hostile Character)
        //then it will random generate their Quality and Potential Values
        if (WildNBMonTeam == true)
        {
            GenerateRandomPotentialValue();
        }

        if (TargetNBMonInformation != null)
        {
            CalculateStats();
        }
        
        if (DoJsonConvert == true)
        {
            JsonString = JsonConvert.SerializeObject(TargetNBMonInformation.GetComponent<TeamManager>().teamList); 
        }
    }

    ///Randomize of Wild NBMon Monster Level and Potential Values
    public void GenerateRandomPotentialValue()
    {
        TeamManager companion = TargetNBMonInformation.GetComponent<TeamManager>();
        int MaximumPotentialValue = 0;

        // One roll is shared by the whole team, so every member falls in the same quality band.
        // The value is 0..9999 because the int overload excludes the upper bound.
        int percentagechance = UnityEngine.Random.Range(0, 10000);
        for (int i = 0; i < companion.teamList.Count; i++)
        {
            //Readjust The NBMon Level
            for (int j = 0; j < MonsterDataBase.monsters.Count; j++)
            {
                if (companion.teamList[i].monsterId == MonsterDataBase.monsters[j].monsterName)
                {
                    // A range below 2 is raised to 3 and written back, so later calls keep 3.
                    if (WildNBMonLevelRange < 2)
                    {
                        WildNBMonLevelRange = 3;
                    }

                    // The int Random.Range excludes the upper bound, so the level is
                    // WildNBMonLevelRange - 1 or WildNBMonLevelRange. For example, 5 gives 4 or 5,
                    // and the level never exceeds the field's value.
                    companion.teamList[i].level = UnityEngine.Random.Range(WildNBMonLevelRange - 1, WildNBMonLevelRange + 1);

                    // This yields only the Gender values 0 and 1.
                    companion.teamList[i].gender = (NBMonProperties.Gender)UnityEngine.Random.Range(0 , 2);

                    // "WILD" plus two zero-padded six-digit numbers gives 12 digits, e.g.
                    // "WILD000042123456". Two wild NBMons can still draw the same id.
                    companion.teamList[i].uniqueId = "WILD" + UnityEngine.Random.Range(0, 1000000).ToString("D6") + UnityEngine.Random.Range(0, 1000000).ToString("D6");

                    // This is the default band, quality value 0 or 1.
                    companion.teamList[i].Quality = (NBMonDataSave.MonsterQuality)UnityEngine.Random.Range(0, 2);
                
                    // 7841..9999 is 2159 of the 10000 rolls, about 21.6%. These rolls widen the
                    // band to values 0..2.
                    if(percentagechance > 7840)
                    {
                        companion.teamList[i].Quality = (NBMonDataSave.MonsterQuality)UnityEngine.Random.Range(0, 3);
                    }
                
                    // 9701..9999 is 299 rolls, about 3%. The check runs after the previous one and
                    // overwrites it with value 2 or 3.
                    if(percentagechance > 9700)
                    {
                        companion.teamList[i].Quality = (NBMonDataSave.MonsterQuality)UnityEngine.Random.Range(2, 4);
                    }
                    if(companion.teamList[i].Quality == NBMonDataSave.MonsterQuality.Common){MaximumPotentialValue = 20;}
                    if(companion.teamList[i].Quality == NBMonDataSave.MonsterQuality.Uncommon) {MaximumPotentialValue = 30;}
                    if(companion.teamList[i].Quality == NBMonDataSave.MonsterQuality.Rare){MaximumPotentialValue = 40;}
                    if(companion.teamList[i].Quality == NBMonDataSave.MonsterQuality.Elite) {MaximumPotentialValue = 50;}
                    if(companion.teamList[i].Quality == NBMonDataSave.MonsterQuality.Legend){MaximumPotentialValue = 65;}

                    // Wild and Hybrid tiers are capped at 50, so a Legend of these tiers gets 50
                    // rather than 65.
                    if(MonsterDataBase.monsters[j].Tier == NBMonDatabase.NBMonTierType.Wild || MonsterDataBase.monsters[j].Tier == NBMonDatabase.NBMonTierType.Hybrid)
                    {
                        //Limitation For Wild Class & Hybrid Class
                        if(MaximumPotentialValue > 50)
                        {
                            MaximumPotentialValue = 50;
                        }
                    }

                    // The upper bound is exclusive, so a potential is 0..cap-1, e.g. 0..19 for
                    // Common.
                    companion.teamList[i].maxHpPotential = UnityEngine.Random.Range(0, MaximumPotentialValue);
                    companion.teamList[i].maxEnergyPotential = UnityEngine.Random.Range(0, MaximumPotentialValue);
                    companion.teamList[i].attackPotential = UnityEngine.Random.Range(0, MaximumPotentialValue);
                    companion.teamList[i].specialAttackPotential = UnityEngine.Random.Range(0, MaximumPotentialValue);
                    companion.teamList[i].speedPotential = UnityEngine.Random.Range(0, MaximumPotentialValue);
                    companion.teamList[i].defensePotential = UnityEngine.Random.Range(0, MaximumPotentialValue);
                    companion.teamList[i].specialDefensePotential = UnityEngine.Random.Range(0, MaximumPotentialValue);
                }
            }
        }
    }

    //The target need to get transfer to this script to get the players information
    public void CalculateStats(bool HealStats = false)
    {
        //Target Game Object - [NB] This game object need to get the TeamManager for the playerdata
        TeamManager companion = TargetNBMonInformation.GetComponent<TeamManager>();

        // Recomputes derived stats from level, potentials and efforts. Current hp and energy
        // change only when HealStats is true.
        for (int i = 0; i < companion.teamList.Count; i++)
        {
            //The NBMon Monster Database that contains the Base Stats and maybe soon the Attack Moves
            for (int j = 0; j < MonsterDataBase.monsters.Count; j++)
            {
                //Match each of the monster index then get get all the required data appropriately.
                if (companion.teamList[i].monsterId == MonsterDataBase.monsters[j].monsterName)
                {
                    //Calculate Stats
                    StatsCalculation(companion.teamList[i], j);
                    
                    // When healing, hp and energy are filled to the new maximums. Otherwise they
                    // keep their previous values.
                    if(HealStats == true)
                    {
                        companion.teamList[i].hp = companion.teamList[i].maxHp;
                        companion.teamList[i].energy = companion.teamList[i].maxEnergy;
                    }

                    // This resets the battle speed and clears fainted for every matched member,
                    // whatever its hp.
                    companion.teamList[i].battleSpeed = companion.teamList[i].speed;
                    companion.teamList[i].fainted = false;
                }
            }
        }
    }
    //The target need to get transfer to this script to get the players information
    public void LevelUpCalculateStats()
    {
        //Target Game Object - [NB] This game object need to get the TeamManager for the playerdata
        TeamManager companion = TargetNBMonInformation.GetComponent<TeamManager>();

        // Used on level up. Unlike CalculateStats, it never touches hp, energy or fainted.
        for (int i = 0; i < companion.teamList.Count; i++)
        {
            //The NBMon Monster Database that contains the Base Stats and maybe soon the Attack Moves
            for (int j = 0; j < MonsterDataBase.monsters.Count; j++)
            {
                //Match each of the monster index then get get all the required data appropriately.
                if (companion.teamList[i].monsterId == MonsterDataBase.monsters[j].monsterName)
                {
                    //Calculate Stats
                    StatsCalculation(companion.teamList[i], j);
                    companion.teamList[i].battleSpeed = companion.teamList[i].speed;
                }
            }
        }
    }

    ///The formula to calculate player's stats
    public void StatsCalculation(NBMonDataSave ThisMonsterInfo, int monsterIndex)
    {
        // Base stats come from the matched monster entry. The multipliers, normalisers and
        // modifiers are shared across the database.
        ThisMonsterInfo.maxHp = EachStatsCalculationMethod(MonsterDataBase.monsters[monsterIndex].monsterBaseStat.maxHpBase, MonsterDataBase.MaxHP, MonsterDataBase.Norm_MaxHP, ThisMonsterInfo.level, ThisMonsterInfo.maxHpPotential, ThisMonsterInfo.maxHpEffort);
        ThisMonsterInfo.maxEnergy = EachStatsCalculationMethod(MonsterDataBase.monsters[monsterIndex].monsterBaseStat.maxEnergyBase, MonsterDataBase.MaxEnergy, MonsterDataBase.Norm_MaxEnergy, ThisMonsterInfo.level, ThisMonsterInfo.maxEnergyPotential, ThisMonsterInfo.maxEnergyEffort);
        ThisMonsterInfo.speed = EachStatsCalculationMethod(MonsterDataBase.monsters[monsterIndex].monsterBaseStat.speedBase, MonsterDataBase.Speed, MonsterDataBase.Norm_Speed, ThisMonsterInfo.level, ThisMonsterInfo.speedPotential, ThisMonsterInfo.speedEffort);
        ThisMonsterInfo.attack = EachStatsCalculationMethod(MonsterDataBase.monsters[monsterIndex].monsterBaseStat.attackBase, MonsterDataBase.Attack, MonsterDataBase.Norm_Attack, ThisMonsterInfo.level, ThisMonsterInfo.attackPotential, ThisMonsterInfo.attackEffort);
        ThisMonsterInfo.specialAttack = EachStatsCalculationMethod(MonsterDataBase.monsters[monsterIndex].monsterBaseStat.specialAttackBase, MonsterDataBase.SPAttack, MonsterDataBase.Norm_SPAttack, ThisMonsterInfo.level, ThisMonsterInfo.specialAttackPotential, ThisMonsterInfo.specialAttackEffort);
        ThisMonsterInfo.defense = EachStatsCalculationMethod(MonsterDataBase.monsters[monsterIndex].monsterBaseStat.defenseBase, MonsterDataBase.Defense, MonsterDataBase.Norm_Defense, ThisMonsterInfo.level, ThisMonsterInfo.defensePotential, ThisMonsterInfo.defenseEffort);
        ThisMonsterInfo.specialDefense = EachStatsCalculationMethod(MonsterDataBase.monsters[monsterIndex].monsterBaseStat.specialDefenseBase, MonsterDataBase.SPDefense, MonsterDataBase.Norm_SPDefense, ThisMonsterInfo.level, ThisMonsterInfo.specialDefensePotential, ThisMonsterInfo.specialDefenseEffort);

        // The requirement is for the member's current level, so it must be computed after the
        // level has changed.
        ThisMonsterInfo.nextLevelExpRequired = IncreaseExpRequirementFormula(ThisMonsterInfo.level);
    }

    ///The formula to calculate player's stats
    private int EachStatsCalculationMethod(int BaseStats, int BaseMultiplier, float LevelMultiplier, int ThisMonsterLevel, int Potential, int Effort)
    {
        // Each part is floored on its own. Example: Base 10, BaseMultiplier 2, LevelMultiplier
        // 0.5, level 5, Potential 20, Potentialmodifier 0.01, Effort 0 gives 20 +
        // floor(4*10*0.5)=20 + floor(40*20*0.01)=8 + 0 = 48.
        int BaseMultiplyToInt = Mathf.FloorToInt((float)BaseStats * BaseMultiplier);
        // At level 1 this part is 0, so the stat is the base part plus its bonuses.
        int LevelMultiplyToInt = Mathf.FloorToInt((ThisMonsterLevel - 1f) * BaseStats * LevelMultiplier);
        // Potential and effort scale the base plus level total, not just the base stat.
        int PotentialMultiply = Mathf.FloorToInt(((float)BaseMultiplyToInt + LevelMultiplyToInt) * Potential * MonsterDataBase.Potentialmodifier);
        int EffortMultiply = Mathf.FloorToInt(((float)BaseMultiplyToInt + LevelMultiplyToInt) * Effort * MonsterDataBase.EffortModifier);
        return Mathf.FloorToInt(BaseMultiplyToInt + LevelMultiplyToInt + PotentialMultiply + EffortMultiply);
    }
    public int IncreaseExpRequirementFormula(int level)
    {
        float mBaseConstant = EXPTableGeneratorPrefab.BaseConstant;
        float mConstantDivider = EXPTableGeneratorPrefab.ConstantDivider;

        // The result is rounded up. Example: BaseConstant 4, ConstantDivider 5, level 3 gives
        // 4*27/5 = 21.6, returned as 22.
        return Mathf.CeilToInt(mBaseConstant * Mathf.Pow(level, 3.0f) / mConstantDivider);
    }
    #endregion
}
