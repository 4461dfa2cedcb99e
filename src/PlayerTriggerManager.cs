/*
 * Tells the sneaking ability when the player is inside a trigger tagged WildArea and when it
 * leaves one.
 */
using UnityEngine;

public class PlayerTriggerManager : MonoBehaviour
{
    public AbilityBridgeSneaking abilityBridgeSneaking;
    WildAreaTriggerInfo wildAreaInfo;

    private void OnTriggerStay(Collider collision)
    {
        if(collision.gameObject.tag == "WildArea")
        {
            wildAreaInfo = collision.gameObject.GetComponent<WildAreaTriggerInfo>();            
            // OnTriggerStay runs every physics step, so InsideSneakingArea is called repeatedly
            // while the player is inside an area whose triggerSneak is set.
            if (wildAreaInfo.triggerSneak == true)
            {
                abilityBridgeSneaking.InsideSneakingArea();
            }
        }
    }

    private void OnTriggerExit(Collider collision)
    {
        // Leaving any WildArea calls OutsideSneakingArea, whether or not that area had
        // triggerSneak set.
        if (collision.gameObject.tag == "WildArea")
        {
            abilityBridgeSneaking.OutsideSneakingArea();
        }
    }
}
