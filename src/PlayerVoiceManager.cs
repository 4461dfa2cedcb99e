/*
 * Plays player voice and sound effects through a MusicManager found by tag. Each frame it finds
 * the manager again if it is missing and watches the Roll and RollFallingOnly abilities. When a
 * roll starts, it runs a coroutine that plays the roll voice, waits RollSFXDelay, then plays the
 * roll sound. Throw and death sounds play only while a matching ability is active at call time.
 * Start also sets this object as the battle transition's player if none is set.
 */
using System.Collections;
using System.Collections.Generic;
using Opsive.UltimateCharacterController.AddOns.Agility;
using Opsive.UltimateCharacterController.Character;
using UnityEngine;

public class PlayerVoiceManager : MonoBehaviour
{
    public MusicManager ThisMusicManager;
    public UltimateCharacterLocomotion ThisPlayerCharacterLocomotion;

    [Header("SFX Name")]
    public string PlayerDeath;
    public string PlayerGetHit;
    public string PlayerRespawn;
    public string PlayerThrow;
    public string PlayerRollVoice;
    public string PlayerRollSFX;

    public bool IsRolling;

    [Header("Roll")]
    //Roll
    public float RollSFXDelay = 0.5f;

    [Header("This Player State")]
    public bool AlreadyDeath = false;

    void Start()
    {
        // The GameObject result converts to true only when an object with the tag exists.
        if (ThisMusicManager == null && GameObject.FindGameObjectWithTag("MusicManager"))
        {
            ThisMusicManager = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>();
        }
        
        if (BattleTransitionManager.instances != null && BattleTransitionManager.instances.playerObject == null)
        {
            BattleTransitionManager.instances.playerObject = gameObject;
        }
    }

    void Update()
    {

        if (ThisMusicManager == null && GameObject.FindGameObjectWithTag("MusicManager"))
        {
            ThisMusicManager = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>();
        }
        
        //Dodge
        if (ThisPlayerCharacterLocomotion.GetAbility<Roll>().IsActive == true || ThisPlayerCharacterLocomotion.GetAbility<RollFallingOnly>().IsActive == true)
        {
            // IsRolling latches so one roll starts only one coroutine. It resets only once both
            // roll abilities are inactive.
            if (IsRolling == false)
            {
                IsRolling = true;
                StartCoroutine(PlayRollSFX(RollSFXDelay));
            }
        }
        else if(ThisPlayerCharacterLocomotion.GetAbility<Roll>().IsActive == false && ThisPlayerCharacterLocomotion.GetAbility<RollFallingOnly>().IsActive == false)
        {
            IsRolling = false;
        }
    }

    public void PlayPlayerSFX(string SFXName)
    {
        if (ThisMusicManager != null)
        {
            // Without a manager the call does nothing.
            ThisMusicManager.PlaySFX(SFXName, gameObject.transform.position);
        }
    }

    IEnumerator PlayRollSFX(float time)
    {
        ThisMusicManager.PlaySFX(PlayerRollVoice, transform.position);
        // WaitForSeconds uses scaled time, so at timeScale 0 the second sound waits until time
        // resumes.
        yield return new WaitForSeconds(time);
        ThisMusicManager.PlaySFX(PlayerRollSFX, transform.position);
    }

    public void PlayPlayerSFXWhenThrowing(string SFXName)
    {
        foreach (var ability in ThisPlayerCharacterLocomotion.ItemAbilities)
        {
            //If Player is Throwing Item
            if (ability.State == "Use" && ability.IsActive == true)
            {
                // Plays once for each active item ability in the "Use" state, so two matching
                // abilities play the sound twice.
                if (ThisMusicManager != null)
                {
                    ThisMusicManager.PlaySFX(SFXName, gameObject.transform.position);
                }
            }

        }
    }

    //Voice
    public void OnPlayerDeath()
    {
        foreach (var ability in ThisPlayerCharacterLocomotion.Abilities)
        {
            // Same per-ability test as throwing, here for an active ability in the "Death" state.
            if (ability.State == "Death" && ability.IsActive == true)
            {
                PlayPlayerSFX(PlayerDeath);
            }
        }
    }
}
