/*
 * Copies the player's owned NBMons from the login result into the team slots in order, then
 * recomputes stats. For each hatched entry, nbmonStats[4] picks a database monster by one-based
 * position. That monster's name becomes monsterId and, if none is set, the nickname. Gender,
 * fertility and seven potentials are parsed from the entry's strings. Eggs are skipped without
 * using a slot, and the loop stops when every team slot is filled. Finally the stats component on
 * the object tagged "MockDatabase Manager" runs CalculateStats for the team on its own target
 * object.
 */
using UnityEngine;

public class NBMonTransferFromMoralisToGame : MonoBehaviour
{
    #region Content Settings
    public PlayFabLogin PlayFabLogin;
    public GameObject ThisPlayerInformation;
    public NBMonDatabase MonsterDataBase;

    

    //This script is used to transfer the values of player NBMons (from Moralis) to local data (NBMonUnityLocalData).
    public void TransferNBMonToTheGame()
    {
        TeamManager Team = ThisPlayerInformation.GetComponent<TeamManager>();
        int index = 0;
        foreach (PlayFabLogin.NBMon ownedNBMon in PlayFabLogin.myNBMons.result)
        {
            // index counts hatched NBMons written so far; with 3 team slots, the 4th hatched entry
            // gives index 3 > 2 and ends the loop rather than writing past the list.
            if (index > Team.teamList.Count - 1) // Fix Player NBMon Syncing Error
            {
                break;
            }

            // Eggs skip the whole body and leave index unchanged, so slot k holds the k-th hatched
            // NBMon, not the k-th entry.
            if (ownedNBMon.isEgg == false)
            {
                for (int j = 0; j < MonsterDataBase.monsters.Count; j++)
                {
                    // One-based match: a value of "1" selects database entry 0. If no entry
                    // matches, the slot keeps its old data but index still advances.
                    if (int.Parse(ownedNBMon.nbmonStats[4]) == j + 1)
                    {
                        //Sync Player's NBMon Nick Name
                        if (Team.teamList[index].nickName == string.Empty)
                        {
                            // Only an empty nickname is replaced, so a name the player already
                            // gave survives each sync.
                            Team.teamList[index].nickName = MonsterDataBase.monsters[j].monsterName;
                        }

                        //Sync Player's NBMon Ownership
                        Team.teamList[index].owner = ownedNBMon.owner;

                        //Sync Player's NBMon Monster ID
                        Team.teamList[index].monsterId = MonsterDataBase.monsters[j].monsterName;

                        //Sync Player's NBMon Gender
                        if (ownedNBMon.nbmonStats[0] == 1.ToString())
                        {
                            // Only the exact string "1" in nbmonStats[0] gives Male; every other
                            // value gives Female.
                            Team.teamList[index].gender = NBMonProperties.Gender.Male;
                        }
                        else
                        {
                            Team.teamList[index].gender = NBMonProperties.Gender.Female;
                        }

                        //Sync Player's NBMon Fertility
                        Team.teamList[index].fertility = int.Parse(ownedNBMon.nbmonStats[5]);

                        //Sync Player's NBMon Potential Values
                        Team.teamList[index].maxHpPotential = int.Parse(ownedNBMon.potential[0]);
                        Team.teamList[index].maxEnergyPotential = int.Parse(ownedNBMon.potential[1]);
                        // Index 2 is speed, not attack: the source order is HP, energy, speed,
                        // attack, special attack, defense, special defense.
                        Team.teamList[index].speedPotential = int.Parse(ownedNBMon.potential[2]);
                        Team.teamList[index].attackPotential = int.Parse(ownedNBMon.potential[3]);
                        Team.teamList[index].specialAttackPotential = int.Parse(ownedNBMon.potential[4]);
                        Team.teamList[index].defensePotential = int.Parse(ownedNBMon.potential[5]);
                        Team.teamList[index].specialDefensePotential = int.Parse(ownedNBMon.potential[6]);
                    }
                }
                index += 1;
            }
        }

        // Runs once after the whole team is written, so the recalculation sees the synced
        // monsterId and potentials.
        NBMonStatsCalculation StatsCalculation = GameObject.FindGameObjectWithTag("MockDatabase Manager").GetComponent<NBMonStatsCalculation>();
        StatsCalculation.CalculateStats();
    }
    #endregion
}
