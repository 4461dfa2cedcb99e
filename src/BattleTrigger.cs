/*
 * Starts wild battles from steps taken in grass. While onHitArea is set by
 * PlayerWildTriggerCollider or InsideGrass, Update counts one step per period of movement input.
 * When the count reaches a random threshold, StartGame freezes time, posts the environment to
 * PlayFab, plays the transition and starts WaitAndDoBattle. That coroutine clears wild objects,
 * restores time, reverses the intro animation and hands the scene change to
 * BattleTransitionManager. gameStarted blocks new steps and a second start until the coroutine
 * clears it just before the load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Serialization;

public class BattleTrigger : MonoBehaviour
{
    public static BattleTrigger instances;
    
    public bool onHitArea;
    /// <summary>
    /// Overwritten in Start, so the inspector value is not used; DissactivateOnBattleStart compares
    /// the active scene's name to this value.
    /// </summary>
    public string loadBattleName;
    public int steps;
    private float nextActionTime = 0.0f;
    public bool gameStarted;
    public float period = 0.1f;
    /// <summary>
    /// Keeps values that were saved under the old field name; the default of 20 is replaced in
    /// Start by RefreshRandomSteps.
    /// </summary>
    [FormerlySerializedAs("randomizer")]
    public float stepThreshold = 20;

    public Transform CameraPosition;

    private void OnEnable()
    {
        instances = this;
        
    }

    void Start()
    {
        RefreshRandomSteps();
        //Here you can define battle
        loadBattleName = "TurnBased - Copy";

        if (CameraPosition == null)
        {
            CameraPosition = GameObject.FindGameObjectWithTag("MainCamera").transform;
        }
    }

    void Update()
    {
        // With a period of 0.1, a threshold of 14 needs at least 1.4 s of movement inside the
        // grass.
        if (onHitArea == true && Time.time > nextActionTime && CheckInputPressed() == true)
        {
            // The next step counts one period after this one, however long the player was outside
            // the grass.
            nextActionTime = Time.time + period;
            //Here to add steps
            AddSteps();
        }

        if (CameraPosition == null)
        {
            CameraPosition = GameObject.FindGameObjectWithTag("MainCamera").transform;
        }
    }

    bool CheckInputPressed()
    {
        // Any non-zero axis value, in either direction, counts as movement.
        if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
        {
            return true;
        }
        return false;
    }

    public void AddSteps()
    {
        // Steps are ignored while a battle is starting.
        if(gameStarted == false)
        {
            steps++;
            // With a threshold of 10 to 19 the battle starts on that step; StartGame picks a fresh
            // threshold.
            if(stepThreshold <= steps)
            {
                StartGame("Wild");
            }
        }
    }


    public void StartGame(string BattleType)
    {
        if (!gameStarted)
        {
            // A timeScale of 0 stops Time.time, so step counting halts and the coroutine below has
            // to wait in real time.
            Time.timeScale = 0;
            // The PlayFab update is not awaited; the start continues whatever its result.
            SendEnvironmentToPlayFab();
            gameStarted = true;
            // A fresh threshold and zero steps mean the next encounter starts its count over.
            RefreshRandomSteps();
            ResetSteps();

            CanvasUtilityManager.instances.WildBattleTrigger(BattleType);

            var musicManager = GameObject.FindGameObjectWithTag("MusicManager");
            musicManager.GetComponent<MusicManager>().StopCurrentMusic();
            musicManager.GetComponent<MusicManager>().PlaySFX("BattleTransitionSFX", CameraPosition.position);

            Debug.LogWarning("This debug log was called!");

            if (GameObject.Find("Canvas & System"))
            {
                var gameCanvasTemporary = GameObject.Find("Canvas & System");
                gameCanvasTemporary.SetActive(false);
            }

            // The first wait equals the bloom duration plus the loading text timer.
            StartCoroutine(WaitAndDoBattle(CanvasUtilityManager.instances.uCanvasBattleStart.BloomDuration + CanvasUtilityManager.instances.uCanvasBattleStart.ShowLoadingTextandElementalTimer));

        }
        else
        {
            Debug.LogError("Game already started but not in Turn Based Scene!");
        }
    }


    public void TriggerPlayermovement()
    {
        Opsive.Shared.Events.EventHandler.ExecuteEvent<bool>
            (GameObject.FindGameObjectWithTag("Player"), "OnEnableGameplayInput", false);
    }

    public System.Collections.IEnumerator WaitAndDoBattle(float time)
    {
        PlayerManagerScene.instances.RecordSceneInformation(PlayerManagerScene.instances.currentPlayer);

        // Example: with a 3 s argument, the waits are 3 s, then 5 s, then the loading text timer,
        // all in real time.
        yield return new WaitForSecondsRealtime(time);
        GameObject[] allGameObjects = GameObject.FindGameObjectsWithTag("WildNBMon");
        foreach (GameObject go in allGameObjects)
        {
            // Only objects tagged WildNBMon that are on layer 26 are destroyed.
            if (go.layer == 26)
            {
                Destroy(go);
            }
        }
        Time.timeScale = 1;

        yield return new WaitForSecondsRealtime(time + 2);
        CanvasUtilityManager.instances.uCanvasBattleStart.TextAndElementalAnimationReverse();
        yield return new WaitForSecondsRealtime(CanvasUtilityManager.instances.uCanvasBattleStart.ShowLoadingTextandElementalTimer);

        // Cleared just before the scene load, so a later battle can start.
        gameStarted = false;
        BattleTransitionManager.instances.LoadBattleLogic(loadBattleName);
    }

    public void ResetSteps()
    {
        steps = 0;
    }

    public void RefreshRandomSteps()
    {
        // Both bounds are ints, so the int overload runs and the threshold is always a whole
        // number.
        stepThreshold = UnityEngine.Random.Range(10, 20);
    }

    public void InsideGrass(Collider collision)
    {
        // Here going to check all battle type.
        gameObject.GetComponent<BattleTrigger>().onHitArea = true;
        Debug.Log(collision.gameObject.GetComponent<WildAreaTriggerInfo>().nameLocation);
    }

    public void StayingInsideGrass(Collider collision)
    {
        var collisionGameobject = collision.gameObject;
        // Each call re-rolls which encounter party is copied into EnemyInformation's TeamManager
        // and recalculates stats with false; PlayerWildTriggerCollider calls this from
        // OnTriggerStay.
        collisionGameobject.GetComponent<WildAreaTriggerInfo>().EnemyInformation.GetComponent<TeamManager>().teamList =
            collisionGameobject.GetComponent<WildAreaTriggerInfo>().WildNBMonEncounterParties
            [UnityEngine.Random.Range(0, collisionGameobject.GetComponent<WildAreaTriggerInfo>().WildNBMonEncounterParties.Count)].teamList;

        collisionGameobject.GetComponent<NBMonStatsCalculation>().CalculateStats(false);
    }

    public void OutsideGrass(Collider collision)
    {
        gameObject.GetComponent<BattleTrigger>().onHitArea = false;
        Debug.Log("Player already get out from the grass!");
    }

    private void SendEnvironmentToPlayFab()
    {
        // Stores the environment under the BattleEnvironment key of the player's user data.
        PlayFab.PlayFabClientAPI.UpdateUserData(new PlayFab.ClientModels.UpdateUserDataRequest()
        {
            Data = new Dictionary<string, string>()
            {
                { "BattleEnvironment", MockReferenceManager.instances.Environment}
            }
        },
             result => { Debug.Log("Updating BattleEnvironment done!"); },
             error => { Debug.LogError(error.GenerateErrorReport()); }
        );
    }

}
