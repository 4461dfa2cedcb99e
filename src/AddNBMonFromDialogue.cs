/*
 * Registers AddNBMon as a Dialogue System Lua function while this component is enabled, so
 * dialogue can put the NPC team's first entry into a team.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;


public class AddNBMonFromDialogue : MonoBehaviour
{
    public TeamManager PlayerTeam;
    public TeamManager StellaTeam;
    public TeamManager NPCTeamList;

    void OnEnable()
    {
        Lua.RegisterFunction("AddNBMon", this, SymbolExtensions.GetMethodInfo(() => AddNBMon()));
    }

    void OnDisable()
    {
        Lua.UnregisterFunction("AddNBMon");
    }

    public void AddNBMon()
    {
        // With four or more entries, the entry goes to StellaTeam instead; NPCTeamList must hold
        // at least one entry.
        if(PlayerTeam.teamList.Count < 4)
        {
            PlayerTeam.teamList.Add(NPCTeamList.teamList[0]);
        }
        else
        {
            StellaTeam.teamList.Add(NPCTeamList.teamList[0]);
        }
    }
}
