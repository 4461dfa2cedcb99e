/*
 * Defines item categories and a serializable record pairing an item's name, category and skill
 * names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemData
{
    public enum ItemType
    {
        Consumable, Berries,Passive
    }

    [Serializable]
    public class ItemInformation
    {
        public string itemName;
        public ItemType itemType;
        public List<string> skillsName;
    }
}
