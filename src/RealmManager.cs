/*
 * Holds the realm list and the current realm as both an index and a reference.
 * FindTheRealmWithName and UpdateCurrentRealmWithIndex keep the two in step. UpdateRealmUI sends
 * the current realm to RealmUI and turns the globe to it; CalculateRealmCost takes its three entry
 * costs from inventory.
 */
using System.Collections.Generic;
using UnityEngine;

public class RealmManager : MonoBehaviour
{
    public static RealmManager instances;

    public List<RealmData> realmDatas;
    public int currentRealmIndex = 0;
    public RealmData currentRealmData;
    [SerializeField] private RealmUI realmUIContainer;
    
    //For Calculating
    [SerializeField] private PlayerInventoryData playerInventoryData;

    private void OnEnable()
    {
        instances = this;
    }

    void Start()
    {
        // Needs at least one realm; the index starts at 0 to match.
        currentRealmData = realmDatas[0];
        UpdateRealmUI();
    }

    public int ReturnMaxIndex()
    {
        // Last valid index, or -1 when the list is empty.
        return realmDatas.Count - 1;
    }

    public RealmData FindTheRealmWithName(string realmTitle)
    {
        int index = 0;
        
        // The first title match wins; with no match it returns null and leaves the current realm
        // unchanged.
        foreach (RealmData realm in realmDatas)
        {
            if(realm.title == realmTitle)
            {
                currentRealmIndex = index;
                currentRealmData = realm;
                return realm;
            }
            index++;
        }
        return null;
    }

    public void UpdateCurrentRealmWithIndex()
    {
        currentRealmData = realmDatas[currentRealmIndex];
    }

    public void UpdateRealmUI()
    {
        if(currentRealmData != null)
        {
            realmUIContainer.UpdateRealmUI(currentRealmData);
            GlobeRotate.instances.RotateGlobe(currentRealmData.globeRotation);
        }
        else
        {
            Debug.Log("Realm Data is null");
        }
    }

    #region For Upkeep

    public void CalculateRealmCost()
    {
        // Costs are negated, so a cost of 5 is passed as -5.
        playerInventoryData.ChangeEnergy(currentRealmData.enterEnergyCost * -1);
        playerInventoryData.ChangeRES(currentRealmData.enterRESCost * -1);
        playerInventoryData.ChangeREC(currentRealmData.enterRECCost * -1);
    }
    #endregion
}
