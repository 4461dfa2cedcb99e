/*
 * Gates the battle item button each turn. In a PVP battle, or once UseItemThisTurn sets the flag,
 * every frame disables the button and hides the item inventory and the tooltip. Update only
 * disables and never re-enables the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemButtonScript : MonoBehaviour
{
    public Button ItemButton;
    public bool AlreadyUsedItemThisTurn = false;

    public static ItemButtonScript instance;

    private void OnEnable()
    {
        // Each enable overwrites the static instance, so other code reaches the copy that was
        // enabled most recently.
        instance = this; 
    }

    public void UseItemThisTurn()
    {
        AlreadyUsedItemThisTurn = true;
    }

    public void EnableUseItemInThisTurn()
    {
        AlreadyUsedItemThisTurn = false;
    }

    void Start()
    {

    }

    private void Update()
    {
        if (BattleManager.instances.isPVPBattle || AlreadyUsedItemThisTurn)
        {
            ItemButton.interactable = false;
            ItemBattleManager.instance.ItemBattleInventoryCanvas.SetActive(false);
            TooltipCanvasManager.instances.HideCanvas();
        }
    }
}
