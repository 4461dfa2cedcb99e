using UnityEngine;
using TMPro;
using static ElementDatabase;

//Class wrapper handling anything that has to do with the onscreen skill 
public class TooltipSkill : MonoBehaviour
{
    public TextMeshProUGUI description;
    public CCBoxElement boxElement;

    public void SetValue(SkillsDataBase.SkillInfo skillInfo)
    {
        description.text = skillInfo.skillDescription;
        // A skill with an empty name is shown with the Item element. This changes the element on
        // the local copy only if SkillInfo is a struct.
        if (skillInfo.skillName == string.Empty)
        {
            skillInfo.skillElement = Elements.Item;
        }

        ElementProperties elementProperties =
            MockReferenceManager.instances.monsterDatabase.elementDatabase.FindElementProperties(skillInfo.skillElement);
        
        //Change UI
        boxElement.setValue(elementProperties);
    }

  

   
}
