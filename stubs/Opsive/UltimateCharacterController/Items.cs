// Stand-in for Opsive Ultimate Character Controller's items and inventory: GrenadeItem (a throwable
// item) with the game's two added fields: thisGameCount counts the throws made since the
// inventory canvas last took one item for them, possibleToThrow is set by that canvas. ThrowItem()
// (the host's "use" of the item) places a copy of ThrownObject at the throw location and counts
// it; no physics flight. The other classes are plain data the character-creation tool copies.
using System;
using UnityEngine;

namespace Opsive.UltimateCharacterController.Items.Actions
{
    public class GrenadeItem : MonoBehaviour
    {
        public GameObject ThrownObject;
        public int thisGameCount;
        public bool possibleToThrow = true;

        public void ThrowItem()
        {
            var properties = GetComponent<ThirdPersonController.Items.ThirdPersonGrenadeItemProperties>();
            var location = properties != null && properties.ThrowLocation != null ? properties.ThrowLocation : transform;
            Instantiate(ThrownObject, location.position, location.rotation);
            thisGameCount++;
        }
    }
}

namespace Opsive.UltimateCharacterController.ThirdPersonController.Items
{
    public class ThirdPersonPerspectiveItem : MonoBehaviour
    {
        /// <summary>Opsive's editor reset of the item's set-up; the stand-in keeps no set-up.</summary>
        public void ResetInitialization() { }
    }

    public class ThirdPersonGrenadeItemProperties : MonoBehaviour
    {
        public Transform ThrowLocation;
        public Transform TrajectoryLocation;
    }
}

namespace Opsive.UltimateCharacterController.Inventory
{
    public class Inventory : MonoBehaviour { }

    public class ItemCollection : ScriptableObject { }

    [Serializable]
    public class CategoryItemSet { }

    public class ItemSetManager : MonoBehaviour
    {
        public ItemCollection ItemCollection;
        public CategoryItemSet[] CategoryItemSets = new CategoryItemSet[0];
    }
}

namespace Opsive.UltimateCharacterController.UI
{
    public class CrosshairsMonitor : MonoBehaviour
    {
        public GameObject Character;
    }
}
