/*
 * Drives a sneak state for the player from area callbacks. Entering tries to start the
 * CheckSneaking ability on the player's character controller. Only when that ability becomes
 * active are post-processing switched to sneaking and MusicManager's sneakIsOn raised, which makes
 * MusicManager lower the background music. The local sneakIsOn flag gates both directions, so
 * disabling runs at most once per sneak period, whether it comes from leaving the area, the
 * ability stopping, or Reset.
 */
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Character.Abilities;
using Opsive.UltimateCharacterController.Traits;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using MoreMountains.Feedbacks;

public class AbilityBridgeSneaking : MonoBehaviour
{
    public static AbilityBridgeSneaking instances;
    public GameObject MMSoundManagerObject;
    public MMSoundManager MMSoundManager;
    public BGMSFXVolumeData BGMSFXVolumeData;
    [SerializeField]
    private bool sneakIsOn = false;
    public PlayerManagerPrefab playerManagerPrefab;
    private CheckSneaking checkSneakAbility;
    [Header("Sneaking Volumes")]
    public float VolumeOnSneak = 0.4f;
    [Header("Volume Changes Rate")]
    public float VolumeRate = 5.0f;
    public float Volume = 1f;

    private void OnEnable()
    {
        // Every enable overwrites the static reference, so the most recently enabled instance is
        // the one other code reaches.
        instances = this;
    }

    void Update()
    {
        if (MMSoundManagerObject == null)
        {
            MMSoundManagerObject = GameObject.Find("MMSoundManager");
            if (MMSoundManagerObject != null)
            {
                MMSoundManager = MMSoundManagerObject.GetComponent<MMSoundManager>();
            }
        }
    }
    #region Sneaking Functiomns
    public void InsideSneakingArea()
    {
        // Resolved lazily from the hierarchy root because every path below dereferences
        // playerManagerPrefab.characterController.
        if (playerManagerPrefab == null) { playerManagerPrefab = transform.root.GetComponent<PlayerManagerPrefab>(); }

        if (sneakIsOn == false)
        {
            MusicManager.instances.sneakIsOn = false;
            TryEnableSneak();
        }
        // Not an else: when TryEnableSneak has just succeeded, sneakIsOn is already true, so the
        // same call also raises MusicManager's flag and runs the stop check.
        if (sneakIsOn == true)
        {
            // if the bool is true, and the player is still inside the area trigger,
            // throw the code to see if the player has stopped sneaking.
            // if they aren't sneaking, stop the bool and set it to false.
            MusicManager.instances.sneakIsOn = true;
            FindCheckSneakingAbility();
            if (!checkSneakAbility.CanStartAbility() || !checkSneakAbility.IsActive)
            {
                TryDisableSneak();
            }
        }
    }

    public void OutsideSneakingArea()
    {
        TryDisableSneak();
    }

    void TryEnableSneak()
    {
        FindCheckSneakingAbility();
        playerManagerPrefab.characterController.TryStartAbility(checkSneakAbility);
        if (checkSneakAbility.IsActive)
        {
            PostProcessingManager.instances.ToggleSneaking(true);
            sneakIsOn = true;
        }
    }

    /// <summary>
    /// The sneakIsOn guard makes repeated calls, such as every OutsideSneakingArea, do nothing
    /// until sneaking has actually started.
    /// </summary>
    void TryDisableSneak()
    {
        if(sneakIsOn)
        {
            FindCheckSneakingAbility();
            playerManagerPrefab.characterController.TryStopAbility(checkSneakAbility);
            PostProcessingManager.instances.ToggleSneaking(false);
            sneakIsOn = false;
            MusicManager.instances.sneakIsOn = false;
        }
    }

    void FindCheckSneakingAbility()
    {
        // Looked up again before each use rather than cached once.
        checkSneakAbility = playerManagerPrefab.characterController.GetAbility<CheckSneaking>();
    }

    public void Reset()
    {
        TryDisableSneak();
        sneakIsOn = false;
    }
    #endregion
}
