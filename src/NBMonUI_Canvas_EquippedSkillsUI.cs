/*
 * Holds Inspector references for an equipped-skills display: an object for the empty state, a
 * detail object and a skill icon image.
 */
using UnityEngine;
using UnityEngine.UI;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Character.Abilities.Items;
using Opsive.UltimateCharacterController.Inventory;
using Opsive.UltimateCharacterController.Objects.ItemAssist;
using Opsive.Shared.Inventory;
using Opsive.UltimateCharacterController.Networking.Character.Abilities.Items;
using Opsive.Shared.Networking;
public class NBMonUI_Canvas_EquippedSkillsUI : MonoBehaviour
{
    
    [Header("Components")]
    public GameObject EmptyString;
    public GameObject DetailSkillObject;
    public UnityEngine.UI.Image SkillIcon;
    
    
    void Start()
    {
    }

    
    void Update()
    {

    }
}
