/*
 * Relays the player's trigger contacts to the battle system. Entering or leaving a WildArea sets
 * onHitArea on the BattleTrigger found by tag, and staying inside re-rolls the wild party.
 * Touching an NBMonster plays the battle start effect, loads the TurnBased scene after a delay,
 * and fades in once the scene has loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerWildTriggerCollider : MonoBehaviour
{
    public bool startBattleNBmon;
    public bool debugMode;

    [SerializeField]
    private GameObject BattleTriggerGameObject;

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "WildArea")
        {
            // The BattleTrigger object is looked up by tag on every call.
            BattleTriggerGameObject = GameObject.FindGameObjectWithTag("BattleTrigger");
            BattleTriggerGameObject.GetComponent<BattleTrigger>().onHitArea = true;
            // debugMode also runs InsideGrass on the static BattleTrigger instance, which logs the
            // area's location name.
            if(debugMode == true)
            {
                BattleTrigger.instances.InsideGrass(collision);
            }
        }

        if (collision.tag == "NBMonster")
        {
            CanvasUtilityManager.instances.uCanvasBattleStart.BattleStartFeel();
            StartCoroutine(LoadWildTurnBased(1));
        }
    }

    private void OnTriggerStay(Collider collision)
    {
        if (collision.tag == "WildArea")
        {
            BattleTriggerGameObject = GameObject.FindGameObjectWithTag("BattleTrigger");
            BattleTriggerGameObject.GetComponent<BattleTrigger>().StayingInsideGrass(collision);
        }
    }

    IEnumerator LoadWildTurnBased(float waitTime)
    {
        // Uses scaled time, so the wait stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(waitTime);

        SceneManager.LoadSceneAsync("TurnBased", LoadSceneMode.Single);
        // Subscribing right after starting the async load still catches it, because the load
        // finishes on a later frame.
        SceneManager.sceneLoaded += OnWildIsLoaded;
    }

    private void OnWildIsLoaded(Scene scene, LoadSceneMode mode)
    {
        // Unsubscribes first, so the fade runs for this one load only.
        SceneManager.sceneLoaded -= OnWildIsLoaded;
        Debug.Log("Should be FADINGG");
        CanvasUtilityManager.instances.uCanvasBattleStart.BattleStartFade();
    }


    private void OnTriggerExit(Collider collision)
    {
        if (collision.tag == "WildArea")
        {
            BattleTriggerGameObject = GameObject.FindGameObjectWithTag("BattleTrigger");
            BattleTriggerGameObject.GetComponent<BattleTrigger>().onHitArea = false;
            if (debugMode == true)
            {
                BattleTrigger.instances.OutsideGrass(collision);
            }

            
        }
    }

}
