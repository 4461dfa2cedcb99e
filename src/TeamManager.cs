using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A side's monster team and the battle settings that come with it (music, environment, boss and
/// NPC flags, rewards). The first two team slots are the monsters on the field.
/// </summary>
public class TeamManager : MonoBehaviour
{
    public List<NBMonDataSave> teamList;
    public string Owner;
    public GameObject monsterTemplate;

    [Header("Battle Settings")]
    public bool isBoss;
    public bool isNPC;
    public bool isHuman;
    public string MusicName;
    public string Environment;
    public int BattleTurnLimit;
    public int bossTeamDuplicateTurnRNG;

    [Header("Battle Cost and Reward")]
    public int PlayerEnergyCost;
    public int RECGained;

    /// <summary>
    /// Battle objects refer to a team member by its uniqueId; an unknown id gives null.
    /// </summary>
    public NBMonDataSave FindNBMon(string uniqueId)
    {
        foreach (var monster in teamList)
        {
            if (monster != null && monster.uniqueId == uniqueId)
            {
                return monster;
            }
        }
        return null;
    }

    public void RestoreHP()
    {
        foreach (var monster in teamList)
        {
            monster.hp = monster.maxHp;
        }
    }

    public void RemovesAllStatusEffects()
    {
        foreach (var monster in teamList)
        {
            monster.statusEffectList.Clear();
        }
    }

    /// <summary>
    /// True when no monster is left standing on the field: each of the first two slots is fainted
    /// or empty, so a team of one whose monster fainted counts as well.
    /// </summary>
    public bool CheckIfFirstTwoFainted()
    {
        for (int i = 0; i < teamList.Count && i < 2; i++)
        {
            if (!teamList[i].fainted)
            {
                return false;
            }
        }
        return true;
    }

    public bool CheckIfAllFainted()
    {
        foreach (var monster in teamList)
        {
            if (!monster.fainted)
            {
                return false;
            }
        }
        return true;
    }
}
