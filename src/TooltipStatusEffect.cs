using UnityEngine;
using TMPro;

//Class wrapper handling anything that has to do with the onscreen status effect 
public class TooltipStatusEffect : MonoBehaviour
{
    public TextMeshProUGUI description;

    public void SetValue(NBMonProperties.StatusEffectCountGroup statusEffect)
    {
        StatusEffectIconDatabase.StatusConditionData data =
            MockReferenceManager.instances.monsterDatabase.statusEffectIconDatabase.FindStatusEffectIcon(statusEffect
                .statusEffect);
        
        // If no icon data exists for this effect, the previous description text is left in place.
        if (data != null)
        {
        description.text = data.description;
        }

    }
}
