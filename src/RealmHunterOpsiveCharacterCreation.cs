/*
 * Turns ConvertedCharacter into a working copy of a prepared reference player.
 * CopyScriptsFromReferenceToConverted copies the reference's layer, tag and scripts with their
 * public fields, spawns each prefab in ReferencePlayerObjectChilds under the character and wires
 * it by name. It then runs a fixed chain of Setting methods that copy serialized settings from the
 * reference components and point copied references back at the converted character. Sneaking and
 * ConvertedPlayerCrosshair carry objects found while wiring children to later steps, and several
 * steps look up earlier-spawned children by name, so both list order and call order matter.
 */
using System.Collections.Generic;
using System.Reflection;
using FIMSpace;
using Opsive.Shared.Input;
using Opsive.Shared.Inventory;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Items;
using Opsive.UltimateCharacterController.Items.Actions;
using Opsive.UltimateCharacterController.ThirdPersonController.Camera;
using Opsive.UltimateCharacterController.ThirdPersonController.Items;
using Opsive.UltimateCharacterController.Traits;
using Opsive.UltimateCharacterController.UI;
using TMPro;
using UnityEngine;

public class RealmHunterOpsiveCharacterCreation : MonoBehaviour
{
    [Header("Character than want to be converted")]
    public string ConvertedCharacterObjectName = "Converted";

    [Header("Player Ready To Uses aka Reference")]
    public GameObject ReferencePlayerObject;

    /// <summary>
    /// Prefabs are spawned in list order and wired by name. Custom Abilities needs Canvas &amp;
    /// System already spawned, Colliders reuses the sneaking ability found by Custom Abilities, and
    /// Canvas &amp; System sets the throw dummy only if Items came first.
    /// </summary>
    public List<GameObject> ReferencePlayerObjectChilds;
    /// <summary>
    /// Prefab placed in the right hand; its first child is taken as the ball used for the throw and
    /// trajectory positions.
    /// </summary>
    public GameObject ReferenceItemObject;

    //Converted Object
    public GameObject ConvertedCharacter;
    public GameObject ConvertedCharacterRightHand;
    /// <summary>
    /// Filled while wiring Custom Abilities and read while wiring Colliders; it stays unset if
    /// Colliders is spawned first or the ability is missing.
    /// </summary>
    [Header("Converted Player Component")] private AbilityBridgeSneaking Sneaking;
    /// <summary>
    /// Found in the spawned canvas by SettingMonitors and handed the character in AssignCrosshair,
    /// the final step.
    /// </summary>
    private CrosshairsMonitor ConvertedPlayerCrosshair;

    /// <summary>
    /// Only Male changes anything: SettingPlayerVoiceManager logs an error for it.
    /// </summary>
    [Header("Character Gender")] public Gender CharacterGender = Gender.None;

    public enum Gender
    {
        None,
        Male,
        Female
    }

    public void CopyScriptsFromReferenceToConverted()
    {
        // A character already tagged Player is skipped. Since the reference's tag is copied below,
        // a repeat run stops here whenever the reference is tagged Player.
        if (ConvertedCharacter.tag == "Player")
        {
            return;
        }

        // An empty name keeps the character's current name.
        if (ConvertedCharacterObjectName != string.Empty)
        {
            ConvertedCharacter.name = ConvertedCharacterObjectName;
        }

        ConvertedCharacter.layer = ReferencePlayerObject.layer;
        ConvertedCharacter.tag = ReferencePlayerObject.tag;

        Debug.Log("Character's Script is being Copied from Reference Object");
        // Animator and Rigidbody are not MonoBehaviours, so they are missing from this list; they
        // are added below when absent, for SettingAnimator and SettingRigidbody to fill.
        MonoBehaviour[] referenceScripts = ReferencePlayerObject.GetComponents<MonoBehaviour>();

        if (!ConvertedCharacter.GetComponent<Animator>())
        {
            ConvertedCharacter.AddComponent<Animator>();
        }

        if (!ConvertedCharacter.GetComponent<Rigidbody>())
        {
            ConvertedCharacter.AddComponent<Rigidbody>();
        }

        foreach (var script in referenceScripts)
        {
            ConvertedCharacter.AddComponent(script.GetType());

            // GetFields with no flags returns only public fields, so private serialized fields
            // aren't copied here. Values are assigned as they are, so reference-type fields still
            // point at the reference's objects until later steps repoint them.
            foreach (var field in script.GetType().GetFields())
            {
                field.SetValue(ConvertedCharacter.GetComponent(script.GetType()), field.GetValue(script));
            }
        }

        //We Need Prefab To Work With This One.
        foreach (var protoComponent in ReferencePlayerObjectChilds)
        {
            // Parented under the converted character. Renaming removes the suffix Unity gives
            // clones, so later name lookups such as Find("Canvas & System") and Find("Items")
            // match.
            GameObject SpawnedComponent = Instantiate(protoComponent, ConvertedCharacter.transform);
            SpawnedComponent.name = protoComponent.name;
            // Only these five names get extra wiring; any other prefab is just spawned.
            if (protoComponent.name == "BattleColliders")
            {
                SettingBattleColliderLogic(SpawnedComponent);
            }
            else if (protoComponent.name == "Custom Abilities")
            {
                SettingPlayerTriggerManager(SpawnedComponent);
                SettingEnergyBridge(SpawnedComponent);
            }
            else if (protoComponent.name == "Colliders")
            {
                SettingOpsiveColliders(SpawnedComponent, protoComponent);
            }
            else if (protoComponent.name == "Canvas & System")
            {
                SettingAimCanvas(SpawnedComponent);
                SettingMonitors(SpawnedComponent);
                SettingRealmInventoryCanvas(SpawnedComponent);
            }
            else if (protoComponent.name == "Items")
            {
                SettingNormalBallItem(SpawnedComponent);
            }
        }

        // Runs after the children exist. Each step expects both characters to carry the component
        // it reads, and AssignCrosshair must stay last because it uses the crosshair found while
        // wiring Canvas & System.
        SettingAnimator();
        SettingRigidbody();
        SettingItemSetReference();
        SettingPlayerManagerPrefab();
        SettingLeaningAnimator();
        SettingCharacterLayerManager();
        SettingAnimatorMonitor();
        SettingUnityInput();
        SettingUltimateCharacterController();
        SettingAttributeManager();
        SettingCharacterHealth();
        SettingCharacterRespawner();
        SettingInventory();
        SettingCharacterFootEffects();
        SettingCharacterIK();
        SettingPlayerVoiceManager();
        SettingRespawnerScript();
        SettingOpsivePlayerConditionReader();
        AssignCrosshair();
    }

    #region SettingAllVariable

    private void SettingAnimator()
    {
        var referenceAnimator = ReferencePlayerObject.GetComponent<Animator>();
        var convertedAnimator = ConvertedCharacter.GetComponent<Animator>();

        convertedAnimator.runtimeAnimatorController = referenceAnimator.runtimeAnimatorController;
        // The converted rig's own avatar is kept when set; the reference's avatar is only a
        // fallback.
        if (convertedAnimator.avatar == null)
        {
            convertedAnimator.avatar = referenceAnimator.avatar;
        }

        convertedAnimator.cullingMode = referenceAnimator.cullingMode;

        Debug.LogWarning("Please insert it's Avatar to make it works");
    }

    private void SettingRigidbody()
    {
        var referenceRigidbody = ReferencePlayerObject.GetComponent<Rigidbody>();
        var convertedRigidbody = ConvertedCharacter.GetComponent<Rigidbody>();

        convertedRigidbody.useGravity = referenceRigidbody.useGravity;
        convertedRigidbody.isKinematic = referenceRigidbody.isKinematic;
        convertedRigidbody.constraints = referenceRigidbody.constraints;
    }

    private void SettingItemSetReference()
    {
        var referenceItemSetManager = ReferencePlayerObject.GetComponent<Opsive.UltimateCharacterController.Inventory.ItemSetManager>();
        var convertedItemSetManager = ConvertedCharacter.GetComponent<Opsive.UltimateCharacterController.Inventory.ItemSetManager>();
        // Points the converted manager at the same item collection and category item sets that the
        // reference uses.
        convertedItemSetManager.ItemCollection = referenceItemSetManager.ItemCollection;
        convertedItemSetManager.CategoryItemSets = referenceItemSetManager.CategoryItemSets;
    }

    private void SettingBattleColliderLogic(GameObject BattleCollidersObject)
    {
        var convertedBattleColliderLogic = ConvertedCharacter.GetComponent<BattleColliderLogic>();
        // Locomotion comes from the same object as the logic component, the converted root, and
        // BattleColliders is repointed at the newly spawned child.
        convertedBattleColliderLogic.ThisPlayerCharacterLocomotion = convertedBattleColliderLogic.GetComponent<UltimateCharacterLocomotion>();
        convertedBattleColliderLogic.BattleColliders = BattleCollidersObject;
    }

    private void SettingLeaningAnimator()
    {
        var referenceLeaningAnimator = ReferencePlayerObject.GetComponent<LeaningAnimator>();
        var convertedLeaningAnimator = ConvertedCharacter.GetComponent<LeaningAnimator>();

        // The JSON copy below overwrites every serialized field, these bone references included,
        // so the converted character's own base, spine, chest and neck are saved first and
        // restored afterwards.
        var originalBaseTransform = convertedLeaningAnimator.Parameters.BaseTransform;
        var originalSpineStart = convertedLeaningAnimator.Parameters.SpineStart;
        var originalSpineMiddle = convertedLeaningAnimator.Parameters.SpineMiddle;
        var originalChest = convertedLeaningAnimator.Parameters.Chest;
        var originalNeck = convertedLeaningAnimator.Parameters.Neck;

        // ToJson followed by FromJsonOverwrite copies every serialized field of the reference
        // component onto the existing converted one; the later Setting steps use the same pattern.
        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(referenceLeaningAnimator), convertedLeaningAnimator);

        convertedLeaningAnimator.Parameters.BaseTransform = originalBaseTransform;
        convertedLeaningAnimator.Parameters.SpineStart = originalSpineStart;
        convertedLeaningAnimator.Parameters.SpineMiddle = originalSpineMiddle;
        convertedLeaningAnimator.Parameters.Chest = originalChest;
        convertedLeaningAnimator.Parameters.Neck = originalNeck;
    }

    private void SettingPlayerTriggerManager(GameObject CustomAbilitiesObject)
    {
        var convertedPlayerTriggerManager = ConvertedCharacter.GetComponent<PlayerTriggerManager>();
        var SpawnedAbilityBridgeSneaking = CustomAbilitiesObject.GetComponentInChildren<AbilityBridgeSneaking>();

        // Without the ability the method returns early, leaving Sneaking unset for the Colliders
        // step.
        if (SpawnedAbilityBridgeSneaking == null)
        {
            Debug.LogError("Ability Bridge Sneaking not found! Report it to Game Dev immediately");
            return;
        }

        // Points the spawned ability at the converted character's PlayerManagerPrefab rather than
        // the reference's.
        SpawnedAbilityBridgeSneaking.playerManagerPrefab = ConvertedCharacter.GetComponent<PlayerManagerPrefab>();
        convertedPlayerTriggerManager.abilityBridgeSneaking = SpawnedAbilityBridgeSneaking;

        Sneaking = convertedPlayerTriggerManager.abilityBridgeSneaking;
    }

    private void SettingEnergyBridge(GameObject CustomAbilitiesObject)
    {
        var SpawnedEnergyBridge = CustomAbilitiesObject.GetComponentInChildren<AbilityEnergyBridge>();
        // Needs "Canvas & System" with a "World Space Canvas" child already spawned under the
        // character. The canvas's first child is the energy bar, and the bar's first child holds
        // the Image used as bar placement.
        GameObject SpawnedEnergyBridgeCanvas = ConvertedCharacter.transform.Find("Canvas & System").gameObject.transform.Find("World Space Canvas").gameObject;
        GameObject SpawnedEnergyBar = SpawnedEnergyBridgeCanvas.transform.GetChild(0).gameObject;

        if (SpawnedEnergyBridge != null)
        {
            SpawnedEnergyBridge.player = ConvertedCharacter;
            SpawnedEnergyBridge.barPlacement = SpawnedEnergyBar.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>();
            SpawnedEnergyBridge.displayUI = SpawnedEnergyBar.GetComponent<Calcatz.WorldSpaceCanvasUI.Templates.ProgressBar>();
            SpawnedEnergyBridge.PlayerManagerPrefab = ConvertedCharacter.GetComponent<PlayerManagerPrefab>();
        }

        // Runs even when no energy bridge was found, since the health bar lives on the same
        // canvas.
        SettingHealthBridge(SpawnedEnergyBridgeCanvas);
    }

    private void SettingHealthBridge(GameObject NormalUICanvas)
    {
        // Fixed sibling path: child 1, then its child 1, then that object's child 1 holds the
        // HealthBridge, so the canvas prefab's child order must match.
        GameObject SpawnedHealthContainer = NormalUICanvas.transform.GetChild(1).gameObject.transform.GetChild(1).gameObject;
        HealthBridge SpawnedHealthBridge = SpawnedHealthContainer.transform.GetChild(1).GetComponent<HealthBridge>();
        SpawnedHealthBridge.PlayerManagerPrefab = ConvertedCharacter.GetComponent<PlayerManagerPrefab>();
    }

    private void SettingPlayerManagerPrefab()
    {
        var convertedPlayerManagerPrefab = ConvertedCharacter.GetComponent<PlayerManagerPrefab>();
        // Replaces whatever the public-field copy left here with the converted character's own
        // locomotion.
        convertedPlayerManagerPrefab.characterController = ConvertedCharacter.GetComponent<UltimateCharacterLocomotion>();
    }

    private void SettingCharacterLayerManager()
    {
        var referenceComponent = ReferencePlayerObject.GetComponent<Opsive.UltimateCharacterController.Character.CharacterLayerManager>();
        var convertedComponent = ConvertedCharacter.GetComponent<Opsive.UltimateCharacterController.Character.CharacterLayerManager>();

        // Copied field by field, States included, rather than through JSON.
        convertedComponent.CharacterLayer = referenceComponent.CharacterLayer;
        convertedComponent.EnemyLayers = referenceComponent.EnemyLayers;
        convertedComponent.InvisibleLayers = referenceComponent.InvisibleLayers;
        convertedComponent.SolidObjectLayers = referenceComponent.SolidObjectLayers;
        convertedComponent.States = referenceComponent.States;
    }

    private void SettingAnimatorMonitor()
    {
        var referenceComponent = ReferencePlayerObject.GetComponent<AnimatorMonitor>();
        var convertedComponent = ConvertedCharacter.GetComponent<AnimatorMonitor>();

        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(referenceComponent), convertedComponent);
    }

    private void SettingUnityInput()
    {
        var referenceComponent = ReferencePlayerObject.GetComponent<UnityInput>();
        var convertedComponent = ConvertedCharacter.GetComponent<UnityInput>();

        // Only the cursor options and the states are taken from the reference input.
        convertedComponent.DisableCursor = referenceComponent.DisableCursor;
        convertedComponent.EnableCursorWithEscape = referenceComponent.EnableCursorWithEscape;
        convertedComponent.PreventLookMovementWithEscape = referenceComponent.PreventLookMovementWithEscape;
        convertedComponent.States = referenceComponent.States;
    }

    private void SettingUltimateCharacterController()
    {
        var referenceComponent = ReferencePlayerObject.GetComponent<UltimateCharacterLocomotion>();
        var convertedComponent = ConvertedCharacter.GetComponent<UltimateCharacterLocomotion>();

        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(referenceComponent), convertedComponent);
        Debug.LogWarning("For Swim ability, please edit the Surface Swim Splash Locations and Bubble Locations!");
    }

    private void SettingAttributeManager()
    {
        var referenceComponent = ReferencePlayerObject.GetComponent<AttributeManager>();
        var convertedComponent = ConvertedCharacter.GetComponent<AttributeManager>();

        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(referenceComponent), convertedComponent);
    }

    private void SettingCharacterHealth()
    {
        var referenceComponent = ReferencePlayerObject.GetComponent<CharacterHealth>();
        var convertedComponent = ConvertedCharacter.GetComponent<CharacterHealth>();

        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(referenceComponent), convertedComponent);
        Debug.LogWarning("For On Death Event, please edit the event by using the Converted Player object instead the reference.");
    }

    private void SettingCharacterRespawner()
    {
        var referenceComponent = ReferencePlayerObject.GetComponent<CharacterRespawner>();
        var convertedComponent = ConvertedCharacter.GetComponent<CharacterRespawner>();

        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(referenceComponent), convertedComponent);
    }

    private void SettingInventory()
    {
        var referenceComponent = ReferencePlayerObject.GetComponent<Opsive.UltimateCharacterController.Inventory.Inventory>();
        var convertedComponent = ConvertedCharacter.GetComponent<Opsive.UltimateCharacterController.Inventory.Inventory>();

        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(referenceComponent), convertedComponent);
    }

    private void SettingCharacterFootEffects()
    {
        var referenceComponent = ReferencePlayerObject.GetComponent<CharacterFootEffects>();
        var convertedComponent = ConvertedCharacter.GetComponent<CharacterFootEffects>();

        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(referenceComponent), convertedComponent);
        Debug.LogWarning("For Feet Array, please edit the object (in this case the feet model) into current character one manually");
    }

    private void SettingCharacterIK()
    {
        var referenceComponent = ReferencePlayerObject.GetComponent<CharacterIK>();
        var convertedComponent = ConvertedCharacter.GetComponent<CharacterIK>();

        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(referenceComponent), convertedComponent);
    }

    private void SettingPlayerVoiceManager()
    {
        var SpawnedVoiceManager = ConvertedCharacter.GetComponent<PlayerVoiceManager>();
        // Locomotion is taken from the voice manager's own object, which is the converted root.
        SpawnedVoiceManager.ThisPlayerCharacterLocomotion = SpawnedVoiceManager.GetComponent<UltimateCharacterLocomotion>();

        // Only Male is flagged; Female and None need nothing more here.
        if (CharacterGender == Gender.Male)
        {
            Debug.LogError("Will add logic for Male Character Later, this related to the PlayerVoiceManager.");
        }
    }

    private void SettingRespawnerScript()
    {
        var SpawnedRespawnerScript = ConvertedCharacter.GetComponent<RespawnerScript>();
        SpawnedRespawnerScript.ThisPlayerCharacterLocomotion = SpawnedRespawnerScript.GetComponent<UltimateCharacterLocomotion>();

        // Looks up "Canvas & System", then "Normal UI Canvas", and matches their direct children
        // by exact name; if two children share a name, the last one found wins.
        var SpawnedRealmHunterCanvas = SpawnedRespawnerScript.transform.Find("Canvas & System").gameObject;
        if (SpawnedRealmHunterCanvas != null)
        {
            var SpawnedNormalUICanvas = SpawnedRealmHunterCanvas.transform.Find("Normal UI Canvas").gameObject;
            if (SpawnedNormalUICanvas != null)
            {
                //For respawn
                for (int SpawnedUICount = 0; SpawnedUICount < SpawnedNormalUICanvas.transform.childCount; SpawnedUICount++)
                {
                    var SpawnedUIInSideNormalCanvas = SpawnedNormalUICanvas.transform.GetChild(SpawnedUICount).gameObject;
                    if (SpawnedUIInSideNormalCanvas.name == "Respawn BG")
                    {
                        SpawnedRespawnerScript.RespawnerUI = SpawnedUIInSideNormalCanvas;
                        for (int i = 0; i < SpawnedUIInSideNormalCanvas.transform.childCount; i++)
                        {
                            // The child's name must match this text exactly as spelled.
                            if (SpawnedUIInSideNormalCanvas.transform.GetChild(i).gameObject.name == "Counddown Text")
                            {
                                SpawnedRespawnerScript.CounterText = SpawnedUIInSideNormalCanvas.transform.GetChild(i).GetComponent<TextMeshProUGUI>();
                            }
                        }
                    }
                    if (SpawnedUIInSideNormalCanvas.name == "DeathBG")
                    {
                        SpawnedRespawnerScript.DeathCanvas = SpawnedUIInSideNormalCanvas.GetComponent<CanvasGroup>();
                    }
                }
            }
        }
    }

    private void SettingOpsivePlayerConditionReader()
    {
        var SpawnedOpsivePlayerConditionReader = ConvertedCharacter.GetComponent<OpsivePlayerConditionReader>();
        SpawnedOpsivePlayerConditionReader.ThisPlayerController = ConvertedCharacter.GetComponent<UltimateCharacterLocomotion>();
    }

    private void SettingOpsiveColliders(GameObject ColliderObject, GameObject ReferenceColliders)
    {
        // ColliderObject is the spawned Colliders instance, and ReferenceColliders is the prefab
        // it came from.
        var SpawnedColliderManager = ColliderObject.GetComponent<PlayerTriggerManager>();
        var SpawnedCapsuleColliderPositioner = ColliderObject.transform.GetChild(0).GetComponent<CapsuleColliderPositioner>();
        var SpawnedCapsuleCollider = ColliderObject.transform.GetChild(0).GetComponent<CapsuleCollider>();

        if (SpawnedColliderManager != null)
        {
            // Uses the sneaking ability stored while wiring Custom Abilities.
            SpawnedColliderManager.abilityBridgeSneaking = Sneaking;
        }

        // Settings come from the first positioner found under the reference player. States are
        // then taken from the Colliders prefab's own first child instead.
        if (ReferencePlayerObject.GetComponentInChildren<CapsuleColliderPositioner>() != null)
        {
            JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(ReferencePlayerObject.GetComponentInChildren<CapsuleColliderPositioner>()), SpawnedCapsuleColliderPositioner);
            SpawnedCapsuleColliderPositioner.States = ReferenceColliders.transform.GetChild(0).GetComponent<CapsuleColliderPositioner>().States;
        }
    }

    private void SettingAimCanvas(GameObject SpawnedComponent)
    {
        // Child 1 of the spawned Canvas & System is the root searched by this step and the next
        // two.
        var SpawnedAimCanvasObject = SpawnedComponent.transform.GetChild(1).gameObject.GetComponentInChildren<CustomAimScript>();
        if (SpawnedAimCanvasObject != null)
        {
            SpawnedAimCanvasObject.PlayerGameObject = ConvertedCharacter;
        }
    }

    private void SettingMonitors(GameObject SpawnedComponent)
    {
        var SpawnedMonitors = SpawnedComponent.transform.GetChild(1).gameObject.transform.Find("Monitors").gameObject;

        if (SpawnedMonitors != null)
        {
            // Stored so AssignCrosshair can give it the character at the end of setup.
            ConvertedPlayerCrosshair = SpawnedMonitors.GetComponentInChildren<CrosshairsMonitor>(); 
        }
    }

    private void SettingRealmInventoryCanvas(GameObject SpawnedComponent)
    {
        var SpawnedRealmInventoryCanvas = SpawnedComponent.transform.GetChild(1).gameObject.GetComponentInChildren<RealmInventoryCanvas>();
        if (SpawnedRealmInventoryCanvas != null)
        {
            SpawnedRealmInventoryCanvas.PlayerItemSetManager = ConvertedCharacter.GetComponent<Opsive.UltimateCharacterController.Inventory.ItemSetManager>();
            SpawnedRealmInventoryCanvas.PlayerAnimator = ConvertedCharacter.GetComponent<Animator>();
            SpawnedRealmInventoryCanvas.CharacterController = ConvertedCharacter;

            // Items is found only if its prefab was spawned before Canvas & System in the list.
            if (ConvertedCharacter.transform.Find("Items"))
            {
                SpawnedRealmInventoryCanvas.throwDummy = ConvertedCharacter.transform.Find("Items").GetComponentInChildren<GrenadeItem>();
            }
        }
    }

    private void AssignCrosshair()
    {
        Debug.Log("Ignore the error after this log, opsive sometimes doesn't like to assign object via script.");
        // Needs the crosshair monitor found by SettingMonitors; with none found there is nothing
        // to assign to.
        ConvertedPlayerCrosshair.Character = ConvertedCharacter;
    }

    private void SettingNormalBallItem(GameObject SpawnedComponents)
    {
        // The ball prefab is spawned into the right hand, and only its first child is used as the
        // throw point.
        GameObject NormalBallJustForHierarchyCalledAsAny = Instantiate(ReferenceItemObject, ConvertedCharacterRightHand.transform);
        GameObject ActualNormalBall = NormalBallJustForHierarchyCalledAsAny.transform.GetChild(0).gameObject;

        ThirdPersonPerspectiveItem SpawnedThirdPersonPerspectiveItem = SpawnedComponents.GetComponentInChildren<ThirdPersonPerspectiveItem>();
        ThirdPersonGrenadeItemProperties SpawnedThirdPersonGrenadeItemProperties = SpawnedComponents.GetComponentInChildren<ThirdPersonGrenadeItemProperties>();

        if (SpawnedThirdPersonPerspectiveItem != null && SpawnedThirdPersonGrenadeItemProperties != null)
        {
            // The perspective item is reset before the throw and trajectory points are set to the
            // ball; the logged error asks for the ball to be assigned to it by hand as well.
            SpawnedThirdPersonPerspectiveItem.ResetInitialization();
            Debug.LogError("Looks like the ThirdPersonPerspectiveItem inside " + ConvertedCharacter + " can't be assigned automatically. Before assigning stuffs, try resets its function first then assign Normal Ball to it!");
            SpawnedThirdPersonGrenadeItemProperties.ThrowLocation = ActualNormalBall.transform;
            SpawnedThirdPersonGrenadeItemProperties.TrajectoryLocation = ActualNormalBall.transform;
        }
        else
        {
            // If either component is missing, the ball stays in the hand without being linked.
            Debug.LogError("ThirdPersonPerspective might be Null or Grenade Properties might be Null");
        }
    }

    #endregion
}
