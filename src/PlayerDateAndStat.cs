using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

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

[Serializable]
public class PlayerInventoryData
{
    public List<PlayerItemSlotsData> CaptureItemSlots;
}

[Serializable]
public class PlayerItemSlotsData
{
    public string ItemName;
    public int Quantity;
    public PlayFabItemInstance PlayFabInstance;
}

[System.Serializable]
public class FeelThrowBallMeshRenderers
{
    public CaptureItemType ItemCaptureType;
    public MeshFilter MesFilterObject;
    public MeshRenderer MeshRendererObject;
}
