/*
 * Holds references to the player character and its team, and copies shared artifacts from the
 * player's inventory into a list of names for battle.
 */
using System.Collections.Generic;
using UnityEngine;
using Opsive.UltimateCharacterController.Inventory;
using Opsive.UltimateCharacterController.Character;

public class PlayerManagerPrefab : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable, so the last enabled copy wins; AbilityEnergyBridge1 reads the character
    /// controller through it.
    /// </summary>
    public static PlayerManagerPrefab instances;
    public GameObject followLocation;

    [Header("This Player Components")]
    public string playerId;
    public string gender;
    public TeamManager teamManager;
    public UltimateCharacterLocomotion characterController;

    [Header("Player Inventories and Artifacts")]
    public GameObject playerInventoryData;
    public int playerArtifactPower;
    public List<string> playerArtifacts;

    private void OnEnable()
    {
        instances = this;
    }

    public void GenerateSharedArtifactsIntoPlayer() 
    {
        if(playerInventoryData == null)
        {            
            return;
        }
        Debug.Log("Code is working!");
        // A slot whose name matches a Shared_Item database entry is added once for each matching
        // entry; repeated calls keep appending until RemovesPlayerArtifactsAfterBattle clears the
        // list.
        foreach(var artifactSlot in playerInventoryData.GetComponent<PlayerInventoryData>().ArtifactSlots)
        {
            foreach(var databaseItem in ItemBattleManager.instance.ItemDataBase.ItemDataBase)
            {
                if(artifactSlot.ItemName == databaseItem.Name && databaseItem.ArtifactType == ArtifactType.Shared_Item)
                {
                    playerArtifacts.Add(artifactSlot.ItemName);
                }
            }
        }
    }

    public void RemovesPlayerArtifactsAfterBattle()
    {
        playerArtifacts.Clear();
    }

}
