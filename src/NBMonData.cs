/*
 * Serializable record of one monster: its ID, nickname, and string lists of equipped skills,
 * inherited skills and passives, shown in the Inspector under headers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Opsive.Shared.Inventory;


[System.Serializable]
public class NBMonData
{
    [Header("Monster Id")]
    public string MonsterID;

    [Header("Monster Name")]
    public string MonsterNickname;

    [Header("Current Skill")]
    public List<string> EquipSkill;

    [Header("Inherited Skill")]
    public List<string> InheritedSkill;

    [Header("Inherited Passive")]
    public List<string> Passive;
}
