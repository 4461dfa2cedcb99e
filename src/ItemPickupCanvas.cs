/*
 * Singleton UI for pickups. SpawnItemPickupUI adds a popup under ThisObject with the item's
 * database name, quantity and icon. Open and close share one "Press F" prompt through a counter of
 * overlapping triggers: each open adds one, and each close takes one away down to zero. The prompt
 * fades out only when the counter reaches zero, so leaving one of two nearby pickups keeps it
 * visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class ItemPickupCanvas : MonoBehaviour
{
    public enum ObjectType 
    { 
        PickupItem,
        Chest
    }

    [Header("Picked Up Component")]
    public GameObject PickedItemCanvasInformation;
    public GameObject ThisObject;
    public InventoryItems ItemDatabase;

	[Header("Press F to Pickup/Open Chest")]
    [SerializeField] int Count;
    [UnityEngine.Serialization.FormerlySerializedAs("PressFInteractCavnvas")] public CanvasGroup PressFInteractCanvas;
    public string PickupItem = "Press F to Pickup";
	public string OpenChest = "Press F to Open Chest";
    public float Timer = 0.5f;

	public static ItemPickupCanvas instance;

    private void Awake()
    {
		// Whichever instance runs Awake last becomes the shared instance.
		if (instance != this)
			instance = this;

		// The prompt starts fully transparent until a trigger opens it.
		PressFInteractCanvas.alpha = 0.0f;
    }

    public void SpawnItemPickupUI(string ItemName, int Quantity)
    {
        var ItemFromDataBase = ItemDatabase.FindItemFromDataBase(ItemName);

        var PickedItem = Instantiate(PickedItemCanvasInformation);
        PickedItem.transform.SetParent(ThisObject.transform);
		// SetParent keeps the world transform, which can change local scale under a scaled canvas,
		// so scale is reset to 1.
		PickedItem.transform.localScale = new Vector3(1, 1, 1);

        var PickedItemComponent = PickedItem.GetComponent<ItemPickupUIComponent>();
        PickedItemComponent.ItemName.text = ItemFromDataBase.Name;
        PickedItemComponent.ItemQuantity.text = Quantity.ToString();

        PickedItemComponent.Image.sprite = ItemFromDataBase.Icon;
		PickedItemComponent.PlayAnimation();
    }

    /// <summary>
    /// Waits 3 s, fades the canvas out over 1 s and destroys it 1 s after the fade starts.
    /// </summary>
    public IEnumerator ShowCanvasToScreen(GameObject ThisCanvasComponent)
    {
        yield return new WaitForSeconds(3f);
        ThisCanvasComponent.GetComponent<CanvasGroup>().DOFade(0.0f, 1.0f);
        Destroy(ThisCanvasComponent.gameObject, 1.0f);
    }

    public void OpenInteractCanvas(ObjectType ObjectType)
    {
        PressFInteractCanvas.DOFade(1.0f, Timer);
        if (ObjectType == ObjectType.PickupItem)
        {
			// The label is a legacy UI Text on the same object as the CanvasGroup.
			PressFInteractCanvas.GetComponent<UnityEngine.UI.Text>().text = PickupItem;
		}

		if(ObjectType == ObjectType.Chest)
		{
			PressFInteractCanvas.GetComponent<UnityEngine.UI.Text>().text = OpenChest;
		}
		// Open, open, close leaves 1 and the prompt stays; the next close makes it 0 and it fades.
		Count++;
	}

    public void CloseInteractCanvas()
    { 
		Count--;

        // Make sure count is not less than 0
        if (Count < 0)
        {
            Count = 0;
        }

        // Close canvas when Count is 0
        if(Count == 0)
        {
			PressFInteractCanvas.DOFade(0.0f, Timer);
		}
    }
}
