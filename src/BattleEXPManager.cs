using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Works out the EXP a human-controlled monster earns for a knockout, adds it to that monster's
/// stored EXP, and later applies or clears that stored EXP at the end of the battle.
/// </summary>
public class BattleEXPManager : MonoBehaviour
{
    public static BattleEXPManager instances;
    public bool DebugMode;

    [System.Serializable]
    public class ExpStorage //record sudah kill berapa monster kepada KO
    {
        public string monsterGetExp; //monster yg akan dapat exp
        public string monsterDied; //monster yg mati.
    };

    [System.Serializable]
    class ExpGiveSystem //ini akan dapat exp berapa nilai
    {
        public string monsterGetExp; //nama monster
        public int amount; //berapa value 
    };

    List<ExpGiveSystem> inMemoryGiveExp = new List<ExpGiveSystem>();
    List<ExpStorage> storeWhoGetsExp = new List<ExpStorage>();

    [Header("Max Level")]
    public int MaxLevel = 10; //ini level maksimal yg bisa monster di leveling up

    private void OnEnable()
    {
        instances = this;
    }

    /// <summary>
    /// Clears only storeWhoGetsExp. inMemoryGiveExp is left as it is.
    /// </summary>
    public void Reset()
    {
        storeWhoGetsExp.Clear();
    }

    /// <summary>
    /// Passes an EXP value that was already computed straight to the narration. Nothing is stored
    /// here.
    /// </summary>
    public void AddToExpList_Azure(NBMonOnScreen monsterDied, NBMonOnScreen monsterGetExp, int EXPValue)
    {
        BattleDescriptionManager.instance.BattleEXPDescription(EXPValue, MaxLevel, monsterDied, monsterGetExp);
    }

    public void AddToExpList(NBMonOnScreen monsterDied, NBMonOnScreen monsterGetExp) //EXP base value is already serialized inside the NBMon Database
    {
        //your NBMon didnt kill the enemy
        if (monsterDied.team == "Team 1")
        {
            Debug.Log("Monster from Team 1: " + monsterDied.monsterBridge.ThisMonsterData().nickName + " is Defeated");
        }

        else
        {
            // === STEP 1: GET REFERENCES === //
            float EXPBaseValue = GameObject.FindGameObjectWithTag("MockDatabase Manager").GetComponent<MockReferenceManager>().monsterDatabase.FindMonster(monsterDied.monsterBridge.ThisMonsterData().monsterId).baseEXP;

            // === STEP 2: CHECK IS PLAYER OR NOT === //
            if (monsterGetExp.monsterBridge.teamManager.isHuman)
            {
                var MonsterGainEXPLevel = monsterGetExp.monsterBridge.ThisMonsterData().level; //YOUR NBMon Level
                var MonsterDiedLevel = monsterDied.monsterBridge.ThisMonsterData().level; //Enemy NBMon Level

                float f_Factor = 1.0f;

                // Boss is checked before NPC, so if both flags are set the NPC factor of 1.5 wins
                // over the boss factor of 5.
                if (BattleManager.instances.EnemyTeam.GetComponent<TeamManager>().isBoss)
                {
                    f_Factor = 5f;
                }

                if (BattleManager.instances.EnemyTeam.GetComponent<TeamManager>().isNPC)
                {
                    f_Factor = 1.5f;
                }

                var EXP_GainFactor = EXPMultiplierEquation(MonsterGainEXPLevel, MonsterDiedLevel);
                // Worked example, with the killed monster at level 4 and the gaining monster at
                // level 4: Function1 = 4*64/8 = 32, Function3 = 18, Function2 = 18, and
                // Function23_v2 = 1/2.3 ≈ 0.435. With a base of 10 and a factor of 1, EXP is about
                // 32*10*0.435 ≈ 139.
                var EXP_Function1 = (4f * Mathf.Pow(MonsterDiedLevel, 3)) / 8f;
                var EXP_Function3 = (2f * MonsterDiedLevel + 10f);
                // Raising the gaining monster's level makes this denominator larger, so stronger
                // monsters earn less for the same kill.
                var EXP_Function2 = MonsterDiedLevel + MonsterGainEXPLevel + 10f;
                var EXP_Function23 = (EXP_Function3 / EXP_Function2);

                Debug.LogError(EXP_Function3.ToString() + "/" + EXP_Function2.ToString() + "/" + EXP_Function23.ToString());

                var EXP_Function23_v2 = Mathf.Pow((EXP_Function3 / EXP_Function2), 2.5f) / 2.3f;

                var RealEXPValue = Mathf.RoundToInt((EXP_GainFactor * EXP_Function1 * f_Factor * EXPBaseValue * EXP_Function23_v2));

                Debug.LogError("EXP Multiplier from Level Difference = " + EXP_GainFactor.ToString() + "/ Func_1 = " + EXP_Function1.ToString() + "/ Variable_A = " + f_Factor.ToString() + "/ Function Value = " + EXP_Function23_v2.ToString() + "/ EXP = " + RealEXPValue.ToString());

                // Applied after the formula and before storing, so a monster at MaxLevel or above
                // stores zero and the narration then shows the level-too-high line.
                if (monsterDied.team == monsterGetExp.team || MonsterGainEXPLevel >= MaxLevel) // same team or higher level
                {
                    RealEXPValue = 0; //fail to get EXP because its sameteam //cannot exceed over max level
                }

                // Goes into the per-battle storage, which ApplyExp commits and
                // RemoveEXPWhenEscaped discards.
                monsterGetExp.monsterBridge.ThisMonsterData().StatsChangeExpStorage(Mathf.FloorToInt(RealEXPValue)); //Add exp to the NBMon who killed the enemy NBMon

                //Description of the Battle EXP
                BattleDescriptionManager.instance.BattleEXPDescription(RealEXPValue, MaxLevel, monsterDied, monsterGetExp);
            }
        }
    }

    /// <summary>
    /// Both branches return 1, so the level gap does not change EXP at present.
    /// </summary>
    private float EXPMultiplierEquation(int ThisMonsterLevel, int monsterDiedLevel)
    {
        if (ThisMonsterLevel > monsterDiedLevel + 10)
        {
            return 1f;
        }
        else
        {
            return 1f; //if higher dont gain multiplier both 1f.
        }
    }

    #region Give Exp System

    /*Every Pokemon that battle, participating in that battle will get EXP point
     * depends on the enemy's Pokemon level. */

    public void RemoveEXPWhenEscaped(TeamManager team)
    {
        // Sets the stored EXP of every team member to zero without committing it.
        foreach (NBMonDataSave NBMon in team.teamList)
        {
            NBMon.expMemoryStorage = 0;
        }
    }

    public void ApplyExp(TeamManager team) //which team who wins at the battle will get the exp memory storage recorded earlier.
    {
        // Only monsters that have not fainted commit their stored EXP.
        foreach (NBMonDataSave NBMon in team.teamList)
        {
            if(!NBMon.fainted) //No exp to fainted NBMon
            {
                //Exp getted function
                Debug.Log("EXP given to " + NBMon.nickName + ": " + NBMon.expMemoryStorage);
                NBMon.StatsAddExp();
            }

            else
            {
                Debug.Log("EXP is not given to " + NBMon.nickName + ". Because it's fainted!");
            }

            // Called once for each team member, inside the loop, whether or not that member
            // fainted.
            BattleEndCanvas.instance.AfterBattleEXPUICanvasFunction();
        }
    }
    #endregion
}
