/*
 * Serializable data holders: one splits a player's NBMon between team and safe house, with count
 * helpers, and one pairs a capture item type with its mesh filter and renderer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public class PlayerNBMonData
{
    public List<NBMonDataSave> NBMonTeam;
    public List<NBMonDataSave> NBMonInSafeHouse;

    public int TotalNBMonInTeam()
    {
        return NBMonTeam.Count;
    }
    public int TotalNBMonStorage()
    {
        return NBMonInSafeHouse.Count;
    }
}

[System.Serializable]
public class FeelThrowBallMeshRenderers
{
    public CaptureItemType ItemCaptureType;
    [FormerlySerializedAs("MesFilterObject")]
    public MeshFilter MeshFilterObject;
    public MeshRenderer MeshRendererObject;
}
