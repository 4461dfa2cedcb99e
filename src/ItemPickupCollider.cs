using UnityEngine;
using UnityEngine.Serialization;
using Button = UnityEngine.UI.Button;
using Opsive.Shared.StateSystem;
using TMPro;
using UnityEngine.SceneManagement;

public class ItemPickupCollider : MonoBehaviour
{
    public QuestReward questReward;
    public GameObject pickupText;
    private GameObject pickupTextInstantiated;

    public GameObject player;
    public PlayerInventoryData playerInventory;
    public InventoryItems inventoryItems;

    public string Type;
    public string Name;
    public string Quantity;
    
    private bool pickedUp;
    private bool playerInside;
    public string PickupText = "Press F to Pick Up";
    
    public bool MultiObject;
    public GameObject[] ObjectsToDestroy;

    void Start()
    {
        // Needs an object named "Quest Reward" in the scene.
        questReward = GameObject.Find("Quest Reward").GetComponent<QuestReward>();
        
        if(MultiObject)
        {
            // In multi-object mode, the quantity is the number of objects to collect. For example,
            // 3 objects gives "3".
            Quantity = "" + ObjectsToDestroy.Length;
        }

        // The prompt spawns 4 units above the pickup and stays hidden until the player enters.
        pickupTextInstantiated = Instantiate(pickupText, new Vector3(transform.position.x, transform.position.y + 4f, transform.position.z), Quaternion.identity);
        pickupTextInstantiated.SetActive(false);
    }

    void Update()
    {
        // The pickup key is read every frame while inside, not on physics steps, so a release is
        // seen once.
        if (playerInside) CheckPickupKey();
    }

    private void OnTriggerExit()
    {
        // Rolling is blocked while inside the trigger, so the pickup key press is not lost to a
        // roll.
        StateManager.SetState(player, "DisableRoll", false);
        pickupTextInstantiated.SetActive(false);
        playerInside = false;
    }

    private void OnTriggerEnter()
    {
        StateManager.SetState(player, "DisableRoll", true);
        playerInside = true;

        if (pickedUp != true)
        {
            pickupTextInstantiated.SetActive(true);
        }
    }

    void CheckPickupKey()
    {
        // A pickup is collected once; later releases inside the trigger do nothing.
        if (Input.GetKeyUp(KeyCode.F) && pickedUp != true)
        {
            pickupTextInstantiated.SetActive(false);

            pickedUp = true;
            if (MultiObject == true)
            {
                foreach (GameObject objectToDestroy in ObjectsToDestroy)
                {
                    Destroy(objectToDestroy);
                }
            }
            // Destroying this object triggers OnDestroy, which grants the reward and the items
            // once, with the quantity the objects count (3 objects give one "_3" reward).
            Destroy(gameObject, 0f);
        }
    }

    void OnDestroy()
    {
        // Grants only a picked-up pickup, not one destroyed by a scene unload. Quantity must parse
        // as an int, or int.Parse throws.
        if (!pickedUp) return;
        // It is picked up from inside, and a destroyed trigger sends no exit, so rolling is allowed
        // again here.
        StateManager.SetState(player, "DisableRoll", false);
        questReward.AddReward(Type + "_" + Name + "_" + Quantity);

        PlayerItemSlotsData playerItemInventorySlot = new PlayerItemSlotsData();
        playerItemInventorySlot.ItemName = Name;
        playerItemInventorySlot.Quantity = int.Parse(Quantity);

        playerInventory.AddItemIntoInventorySlot(playerItemInventorySlot, inventoryItems);
    }
}
