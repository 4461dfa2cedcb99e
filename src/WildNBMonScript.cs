/*
 * Turns a wild monster in the world into a battle when a player collider touches it. Start gives
 * non-boss monsters a random lifetime and locates the scene's MockReferenceManager; Update counts
 * Timer down to zero as a grace period. On a qualifying trigger it fills the shared
 * EnemyInformation team, either locally or through a cloud function when a PlayFab entity is
 * logged in, copies battle settings, sets exactly one of the three advantage flags from which
 * collider touched and from where, and asks BattleTrigger to start a wild or boss battle.
 */
using PlayFab;
using PlayFab.CloudScriptModels;
using DigitalRuby.ThunderAndLightning;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

public class WildNBMonScript : MonoBehaviour
{
    public bool BossNBMon;
    public TeamManager ThisNBMonTeam;
    public TeamManager EnemyInformation;
    public MockReferenceManager MockReferenceManager;
    public float Timer = 3;    // Quick way to avoid triggerring Battle Scene during first encounter.
    public float PreventBattleTime;
    public float DestroyThisNBMonTimer;
    public int RandomBattleDataIndex;
    public float PlayerAdvantageRotationMinimum = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        if (!BossNBMon)
        {
            // Integer Random.Range excludes its maximum, so the lifetime is 360 to 999 seconds;
            // bosses get no timed removal here.
            Destroy(gameObject, Random.Range(360,1000));
        }

        ThisNBMonTeam.isBoss = BossNBMon;
        if(GameObject.FindGameObjectWithTag("MockDatabase Manager"))
        {
            // Without a tagged object the field keeps whatever the Inspector assigned.
            MockReferenceManager = GameObject.FindGameObjectWithTag("MockDatabase Manager").GetComponent<MockReferenceManager>();
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Timer > 0)
        {
            Timer -= Time.deltaTime;
        }

        // Clamps the last frame's overshoot so Timer rests at exactly 0.
        if(Timer < 0)
        {
            Timer = 0;
        }
    }

    public void DestroyThisObject()
    {
        Destroy(gameObject);
    }

    public void GetEnemyInformation()
    {
        EnemyInformation.teamList = ThisNBMonTeam.teamList;
        EnemyInformation.PlayerEnergyCost = ThisNBMonTeam.PlayerEnergyCost;
    }

    /// <summary>
    /// Sends BattleCategory 2 for a boss and 0 otherwise, along with the data index; the success
    /// callback only logs, so EnemyInformation is not filled from the result here.
    /// </summary>
    public void GetEnemyInformationOnline(int RandomBattleDataIndex)
    {
        int category = 0;
        if (ThisNBMonTeam.isBoss == true)
        {
            category = 2;
        }
        PlayFabCloudScriptAPI.ExecuteFunction(new ExecuteFunctionRequest()
            {
                Entity = new PlayFab.CloudScriptModels.EntityKey()
                {
                    Id = PlayFabSettings.staticPlayer.EntityId, // Get this from when you logged in,
                    Type = PlayFabSettings.staticPlayer.EntityType, // Get this from when you logged in
                },
                FunctionName = "GenerateEnemyTeamData", // This should be the name of your Azure Function that you created.
                FunctionParameter = new Dictionary<string, object>() { { "BattleCategory", category }, { "DataID", RandomBattleDataIndex} }, // This is the data that you would want to pass into your function.
                GeneratePlayStreamEvent = false, // Set this to true if you would like this call to show up in PlayStream
            }, (ExecuteFunctionResult result) =>
            {
            Debug.Log(string.Format("Generate Enemy Team Data in Azure success! Time Taken: {0} ms", result.ExecutionTimeMilliseconds));
            }, (PlayFabError error) => {
                Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
            });
    }

    public void OnTriggerEnter(Collider other)
    {
        // No new battle starts while one is already running, nor during the grace period.
        if (BattleTrigger.instances.gameStarted == true || Timer > PreventBattleTime)
        {
            // With Timer starting at 3 and PreventBattleTime 1, touches in the first 2 seconds are
            // ignored; with PreventBattleTime 0 the full 3 seconds must pass.
            return;
        }

        var BattleTriggerObject = GameObject.FindGameObjectWithTag("BattleTrigger");
        string battleType = "Wild";
        // Either named player collider counts; any other collider skips this setup and both
        // branches below, so no battle starts.
        if (other.gameObject.name == "PlayerFrontCollider" || other.gameObject.name == "PlayerBackCollider")
        {
            // An empty EntityId means no PlayFab login, so the team is copied from this monster's
            // own TeamManager instead of the cloud.
            if (string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId))
            {
                GetEnemyInformation();
            }
            else
            {
                GetEnemyInformationOnline(RandomBattleDataIndex);
            }

            EnemyInformation.isNPC = ThisNBMonTeam.isNPC;
            EnemyInformation.isBoss = ThisNBMonTeam.isBoss;
            EnemyInformation.BattleTurnLimit = ThisNBMonTeam.BattleTurnLimit;
            EnemyInformation.MusicName = ThisNBMonTeam.MusicName;
            // global:: is needed because the field named MockReferenceManager hides the type; this
            // writes the static instances, not the tag-found field.
            global::MockReferenceManager.instances.Environment = ThisNBMonTeam.Environment;
            


            if (ThisNBMonTeam.isBoss)
            {
                battleType = "BossBattle";
            }
            
        }

        if (other.gameObject.name == "PlayerFrontCollider")
        {
            if (Timer > PreventBattleTime)
            {
                return;
            }
            var NBMonStat = GetComponent<NBMonStatsCalculation>();
            NBMonStat.CalculateStats(false);

            var PlayerDirection = other.GetComponent<Transform>().rotation;
            var NBMonDirection = gameObject.transform.rotation;
            

            Vector3 forward = transform.TransformDirection(Vector3.forward);
            Vector3 toOther = other.transform.position - transform.position;

            // A negative dot product means the player is behind the monster's facing: facing +z
            // with the player 2 units behind gives -2, so the player gets the advantage; side-on
            // gives 0 and counts as a normal battle.
            bool isHidden = Vector3.Dot(forward, toOther) < 0;

            Debug.LogError(isHidden.ToString() + ". Player is behind this NBMon");

            if (isHidden)
            {
                Debug.Log("Triggers Battle Scene Script! (Player Advantage Battle)");
                MockReferenceManager.IsPlayerBattleAdvantage = true;
                MockReferenceManager.NoOneHasAdvantage = false;
                MockReferenceManager.IsEnemyBattleAdvantage = false;
            }
            else
            {
                Debug.Log("Triggers Battle Scene Script! (Normal Battle)");
                MockReferenceManager.IsPlayerBattleAdvantage = false;
                MockReferenceManager.NoOneHasAdvantage = true;
                MockReferenceManager.IsEnemyBattleAdvantage = false;
            }
            BattleTriggerObject.GetComponent<BattleTrigger>().StartGame(battleType);
            
        }

        // The back collider always gives the enemy the advantage, without checking direction.
        if (other.gameObject.name == "PlayerBackCollider")
        {
            if (Timer > PreventBattleTime)
            {
                return;
            }
            var NBMonStat = GetComponent<NBMonStatsCalculation>();
            NBMonStat.CalculateStats(false);
            Debug.Log("Triggers Battle Scene Script! (Enemy Battle Advantage!)");
            MockReferenceManager.IsPlayerBattleAdvantage = false;
            MockReferenceManager.NoOneHasAdvantage = false;
            MockReferenceManager.IsEnemyBattleAdvantage = true;
            BattleTriggerObject.GetComponent<BattleTrigger>().StartGame(battleType);
        }

    }

}
