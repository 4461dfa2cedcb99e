using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Opsive.UltimateCharacterController.Items.Actions;
using Opsive.UltimateCharacterController.Inventory;
using Opsive.UltimateCharacterController.Character;
using PlayFab;
using PlayFab.ClientModels;

public class RealmInventoryCanvas : MonoBehaviour
{
    [Header("Canvas Componemt")]
    public CanvasGroup RealmInventoryCanvasObject;

    public ItemSetManager PlayerItemSetManager;

    public Animator PlayerAnimator;

    [Header("DG Value")]
    [SerializeField]
    private float LerpTimeDuration;
    [SerializeField]
    [UnityEngine.Serialization.FormerlySerializedAs("AplhaValueUnFade")] private float AlphaValueUnFade;
    [SerializeField]
    private float AlphaValueFade;

    [Header("Equipped Or Not")]
    [SerializeField]
    private bool Equipped;

    public TMP_Text selectedItemQuantity;
    public TMP_Text throwableName;
    public Image previousItemImage;
    public Image currentItemImage;
    public Image nextItemImage;
    public PlayerInventoryData playerInventory;
    public InventoryItems inventoryDatabase;
    public int inventorySize;
    public int currentIndex ;

    public GrenadeItem throwDummy;

    public GameObject CharacterController;

    [HideInInspector]
    public Items LastThrownItem;

    /// <summary>
    /// Wraps an index by one lap only: with size 4, 4 gives 0 and -1 gives 3; values beyond one
    /// lap, or any value when size is 0, are not brought into range.
    /// </summary>
    int rollID(int checkRoll)
    {
        if (checkRoll < inventorySize && checkRoll >= 0)
        {
            return checkRoll;
        }
        else if (checkRoll >= inventorySize)
        {
            return checkRoll - inventorySize;
        }
        else
        {
            return inventorySize + checkRoll;
        }
    }
    public void RemoveItemByName(string ItemName)
    {
        for (int i = 0; i < playerInventory.CaptureItemSlots.Count; i++)
        {
            if (playerInventory.CaptureItemSlots[i].ItemName == ItemName)
            {
                playerInventory.CaptureItemSlots.RemoveAt(i);
                i--;
                inventorySize = playerInventory.CaptureItemSlots.Count;
                // Removing at i shifts later slots down and i is stepped back, so every slot with
                // that name is removed. The index can equal the new size here, so it is wrapped
                // before the step, which keeps it in range with one slot left.
                currentIndex = rollID(rollID(currentIndex) + 1);
                RefreshCanvas();
            }
        }
    }
    public void RemoveItemAt(int index)
    {
        playerInventory.CaptureItemSlots.RemoveAt(index); 
        inventorySize = playerInventory.CaptureItemSlots.Count; 
        currentIndex = rollID(currentIndex); 
        RefreshCanvas();
    }
    /// <summary>
    /// Input is "name_quantity", e.g. "Ball_5" gives name Ball and quantity 5; a missing or
    /// non-numeric part throws.
    /// </summary>
    public void AddItem(string ItemNameAndQuantity)
    {
        // parse the string returning an Item name and quantity.
        string[] parts = ItemNameAndQuantity.Split('_');
        // create an instance of a new Item.
        PlayerItemSlotsData current = new PlayerItemSlotsData();
        current.ItemName = parts[0];

        current.Quantity = int.Parse(parts[1]);

        playerInventory.CaptureItemSlots.Add(current);

        inventorySize = playerInventory.CaptureItemSlots.Count;

        // The newly added item becomes the selected one.
        currentIndex = playerInventory.CaptureItemSlots.Count - 1;

        RefreshCanvas();
    }
    /// <summary>
    /// Shows the selected item with its neighbours on either side. With no slot left it keeps
    /// what it shows.
    /// </summary>
    private void RefreshCanvas()
    {
        inventorySize = playerInventory.CaptureItemSlots.Count;
        if (inventorySize == 0) return;
        throwableName.text = playerInventory.CaptureItemSlots[rollID(currentIndex)].ItemName;
        selectedItemQuantity.text = playerInventory.CaptureItemSlots[rollID(currentIndex)].Quantity.ToString();
        previousItemImage.sprite = inventoryDatabase.FindItemFromDataBase(playerInventory.CaptureItemSlots[rollID(currentIndex - 1)].ItemName).Icon;
        currentItemImage.sprite = inventoryDatabase.FindItemFromDataBase(playerInventory.CaptureItemSlots[rollID(currentIndex)].ItemName).Icon;
        nextItemImage.sprite = inventoryDatabase.FindItemFromDataBase(playerInventory.CaptureItemSlots[rollID(currentIndex + 1)].ItemName).Icon;
        LastThrownItem = inventoryDatabase.FindItemFromDataBase(playerInventory.CaptureItemSlots[rollID(currentIndex)].ItemName);
    }
    void Start()
    {
        RefreshCanvas();

        // Item ID 21 in slot 0 hides this canvas; any other ID shows it.
        if (PlayerAnimator.GetInteger("Slot0ItemID") == 21)
        {
            HideCanvas();
        }
        else
        {
            ShowCanvas();
        }
    }
    void Update()
    {
        // Picks up slot count changes made elsewhere, such as the PlayFab callback.
        if (inventorySize != playerInventory.CaptureItemSlots.Count) { RefreshCanvas(); }

        if (Input.GetKeyUp(KeyCode.Q))
        {
            currentIndex = rollID(currentIndex - 1);
            RefreshCanvas();
        }
        if (Input.GetKeyUp(KeyCode.E))
        {
            currentIndex = rollID(currentIndex + 1);
            RefreshCanvas();
        }

        // With no slot left there is nothing to count or throw.
        if (inventorySize == 0) return;
        selectedItemQuantity.text = playerInventory.CaptureItemSlots[rollID(currentIndex)].Quantity.ToString();

        // A throw reported by throwDummy consumes one of the selected item, and the counter is
        // reset so one throw deducts once.
        if (throwDummy.thisGameCount > 0 && playerInventory.CaptureItemSlots[rollID(currentIndex)].Quantity > 0)
        {
            throwDummy.possibleToThrow = true;
            DeductItem();

            throwDummy.thisGameCount = 0;

            // Offline the quantity drops at once; online it changes only when ConsumeItem answers,
            // so this check sees the old value and the answer removes an emptied slot.
            if (playerInventory.CaptureItemSlots[rollID(currentIndex)].Quantity == 0)
            {
                RemoveItemAt(rollID(currentIndex));
            }
        }

        if (PlayerAnimator.GetInteger("Slot0ItemID") == 21 && Equipped == true)
        {
            HideCanvas();
            Equipped = false;
        }
        else if(PlayerAnimator.GetInteger("Slot0ItemID") != 21 && Equipped == false)
        {
            ShowCanvas();
            Equipped = true;
        }
    }

    private void DeductItem()
    {
        // With no PlayFab entity the count is kept locally; otherwise the server's remaining uses
        // replace it.
        if (string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId))
        {
            playerInventory.CaptureItemSlots[rollID(currentIndex)].Quantity--;
        }
        else
        {
            PlayerItemSlotsData ThrownSlot = playerInventory.CaptureItemSlots[rollID(currentIndex)];
            string ItemInstanceId = ThrownSlot.PlayFabInstance.ItemInstanceId;
            PlayFabClientAPI.ConsumeItem(new ConsumeItemRequest
            {
                ConsumeCount = 1,
                ItemInstanceId = ItemInstanceId
            }, (result) =>
            {
                // The thrown slot is kept from the throw, so a Q or E press before the reply does
                // not change which slot is updated.
                ThrownSlot.Quantity = result.RemainingUses;
                if (result.RemainingUses == 0) RemoveItemAt(playerInventory.CaptureItemSlots.IndexOf(ThrownSlot));
            }, (error) =>
            {
                Debug.LogError(error.GenerateErrorReport());
            });
        }
    }
    private void ShowCanvas()
    {
        RealmInventoryCanvasObject.DOFade(AlphaValueUnFade, LerpTimeDuration);
    }

    private void HideCanvas()
    {
        RealmInventoryCanvasObject.DOFade(AlphaValueFade, LerpTimeDuration);
    }
}
