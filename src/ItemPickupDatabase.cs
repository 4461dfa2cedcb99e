/*
 * Holds one realm's user-data key name and the IDs recorded as picked up or opened under it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemPickupDatabase : MonoBehaviour
{
	public string PlayFabKeyValueName;
    public List<int> PickedItemObjectIDs;
}
