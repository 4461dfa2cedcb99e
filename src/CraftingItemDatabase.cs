/*
 * Serializable recipe data on a scene component: each recipe names an output item and its
 * quantity, plus the materials and amounts it needs.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CraftingRecipes
{
    public string CraftedItemName;
    public int CraftedItemQuantity;
    public List<ListOfMaterials> ListOfMaterials;
}

[System.Serializable]
public class ListOfMaterials
{
    public string ItemNeededToCraft;
    public int TheQuantityOfItemNeededToCraft;
}

public class CraftingItemDatabase : MonoBehaviour
{
    public List<CraftingRecipes> Recipes;
}
