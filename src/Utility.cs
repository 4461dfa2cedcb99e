using BehaviorDesigner.Runtime;
using ICSharpCode.SharpZipLib.Zip;
using Opsive.UltimateCharacterController.Character;
using UnityEngine;

//Dash back the player
public class DashBack : MonoBehaviour
{
    /// <summary>
    /// Both classes are empty MonoBehaviour shells.
    /// </summary>
    void Start()
    {

    }

    void Update()
    {

    }
}

//Display checking inventory item
public class InventoryDisplay : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {

    }
}
