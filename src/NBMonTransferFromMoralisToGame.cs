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
        foreach (PlayFabLogin.NBMon file in PlayFabLogin.myNBMons.result)
        {
            if (index > Team.teamList.Count - 1) // Fix Player NBMon Syncing Error
            {
                break;
            }

            if (file.isEgg == false)
            {
                for (int j = 0; j < MonsterDataBase.monsters.Count; j++)
                {
                    if (int.Parse(file.nbmonStats[4]) == j + 1)
                    {
                        //Sync Player's NBMon Nick Name
                        if (Team.teamList[index].nickName == string.Empty)
                        {
                            Team.teamList[index].nickName = MonsterDataBase.monsters[j].monsterName;
                        }

                        //Sync Player's NBMon Ownership
                        Team.teamList[index].owner = file.owner;

                        //Sync Player's NBMon Monster ID
                        Team.teamList[index].monsterId = MonsterDataBase.monsters[j].monsterName;

                        //Sync Player's NBMon Gender
                        if (file.nbmonStats[0] == 1.ToString())
                        {
                            Team.teamList[index].gender = NBMonProperties.Gender.Male;
                        }
                        else
                        {
                            Team.teamList[index].gender = NBMonProperties.Gender.Female;
                        }

                        //Sync Player's NBMon Fertility
                        Team.teamList[index].fertility = int.Parse(file.nbmonStats[5]);

                        //Sync Player's NBMon Potential Values
                        Team.teamList[index].maxHpPotential = int.Parse(file.potential[0]);
                        Team.teamList[index].maxEnergyPotential = int.Parse(file.potential[1]);
                        Team.teamList[index].speedPotential = int.Parse(file.potential[2]);
                        Team.teamList[index].attackPotential = int.Parse(file.potential[3]);
                        Team.teamList[index].specialAttackPotential = int.Parse(file.potential[4]);
                        Team.teamList[index].defensePotential = int.Parse(file.potential[5]);
                        Team.teamList[index].specialDefensePotential = int.Parse(file.potential[6]);
                    }
                }
                index += 1;
            }
        }

        NBMonStatsCalculation StatsCalculation = GameObject.FindGameObjectWithTag("MockDatabase Manager").GetComponent<NBMonStatsCalculation>();
        StatsCalculation.CalculateStats();
    }
    #endregion
}
