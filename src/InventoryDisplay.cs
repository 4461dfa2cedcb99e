using UnityEngine;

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
