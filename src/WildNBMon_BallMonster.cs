/*
 * Resolves a thrown capture ball. In Start it finds the caught monster's prefab by name in the
 * WildNBMon_Database, rolls a number and computes the capture chance from the item's rate minus
 * the monster's resistance. It then schedules its own destruction. OnDestroy applies the result.
 * On success it shows the catch canvas and updates quest counters, either after a PlayFab cloud
 * function returns the new monster data or locally when no PlayFab entity is logged in. On failure
 * it puts a copy of the prefab back at the ball's position.
 */
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using Newtonsoft.Json;
using PixelCrushers.DialogueSystem;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.CloudScriptModels;
using TMPro;
using UnityEngine;

public class WildNBMon_BallMonster : MonoBehaviour
{
    [SerializeField]
    private float DestroySpeed = 4f;
    public string SFXBallName = "Cube Effect 1";
    public string SFXBallCapturedName = "Cube Captured";
    public float repeatTimeSFXBall = 1f;

    public float chance;
    private WildNBMon_Database NBMon_Database;
    public string CapturedNbMonName;
    public GameObject WhichSpawner;
    public GameObject CapturedParticle, FailedParticle;
    private GameObject releaseMonster, referencedMonsterFromDataBase;
    public Items CapturedItemData;
    /// <summary>
    /// Drawn once in Start; capture succeeds when it is below chance.
    /// </summary>
    private float captureRoll;
    private IEnumerator SFXBallCoroutine;

    [Header("Captured NBMon Component")]
    public NBMonDataSave CapturedNBMon;

    /// <summary>
    /// Forwarded as the only parameter of the cloud capture function.
    /// </summary>
    public int DataID;
    public bool alreadyTaken;

    public TeamManager thisPlayerInformation, stellaPlayerInformation;

    // Start is called before the first frame update
    void Start()
    {
        GetCapturedMonsterData();
        // Float Random.Range includes both ends, so the roll lies in [0, 1].
        captureRoll = Random.Range(0f, 1f);
        Debug.Log(releaseMonster);
        chance = CapturedItemData.CaptureRate;
        // E.g. CaptureRate 0.8 and Resistance 0.3 give chance 0.5: a roll of 0.42 captures and
        // 0.61 breaks free; a chance of 0 or less never captures. Throws if no prefab matched
        // CapturedNbMonName.
        chance -= releaseMonster.GetComponent<WildNBMonParam>().Resistance;
        Debug.Log(chance);
        // The capture outcome is decided five seconds later, in OnDestroy.
        Destroy(this.gameObject, 5f);
    }

    private void playSFX()
    {
        Debug.Log("PlayingMuisc " + Time.time);
        // Finds the music manager by tag, not by the "Music Manager" name used elsewhere.
        GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>().PlaySFX(SFXBallCapturedName, new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z));
    }

    /// <summary>
    /// Unity also calls this when the ball is destroyed for other reasons, such as a scene unload,
    /// so the roll is applied then too.
    /// </summary>
    private void OnDestroy()
    {
        if (captureRoll < chance)
        {
            Debug.Log(CapturedNbMonName + " captured successfully");
            playSFX();
            GameObject particle = Instantiate(CapturedParticle, this.transform.position, Quaternion.identity);
            particle.transform.localScale = new Vector3(2, 2, 2);


            // A logged-in PlayFab entity sends the capture to the cloud function; otherwise the
            // locally chosen team member is used.
            if (!string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId))
            {
                // Placeholder until the cloud callback replaces it with the server's result.
                CapturedNBMon = new NBMonDataSave();
                AzureCaptureFunction(this.DataID);
            }
            else
            {
                NBMonCatchCanvas catchCanvas = GameObject.Find("NBMonCatchedCanvas").GetComponent<NBMonCatchCanvas>();
                catchCanvas.CapturedNBMonData = CapturedNBMon;
                catchCanvas.InsertCapturedNBMonValue(CapturedNBMon);
                // Only this offline path adds the monster to a local team.
                AddNBMonIntoPlayer(CapturedNBMon);

                NBMon_Database = GameObject.Find("WildNBMon_Database").GetComponent<WildNBMon_Database>();
                if (releaseMonster.GetComponent<IncrementOnDestroy>() != null && releaseMonster.GetComponent<DialogueSystemTrigger>() != null)
                {
                    NBMon_Database.CatchedNBMonToDialogueSystemVariable(releaseMonster.name, releaseMonster.GetComponent<IncrementOnDestroy>(), releaseMonster.GetComponent<DialogueSystemTrigger>());
                }

            }

        }
        else
        {
            Debug.Log(CapturedNbMonName + " break free");
            GameObject failedParticle = Instantiate(FailedParticle, this.transform.position, Quaternion.identity);
            // Renaming the copy to the prefab name lets GetCapturedMonsterData match it again if
            // it is thrown at later.
            GameObject monster = Instantiate(releaseMonster, this.transform.position, Quaternion.identity);
            monster.name = releaseMonster.name;
            if (WhichSpawner != null)
            {
                monster.transform.parent = WhichSpawner.transform;
            }


        }

    }

    void GetCapturedMonsterData()
    {
        NBMon_Database = GameObject.Find("WildNBMon_Database").GetComponent<WildNBMon_Database>();
        foreach (var monster in NBMon_Database.WildNBMonList)
        {
            // The first prefab whose name equals the captured object's name wins; with no match,
            // releaseMonster stays null.
            if (monster.name == CapturedNbMonName)
            {
                Debug.Log("Captured NBMon Found");
                releaseMonster = monster;
                return;
            }
        }
    }

    //BackUp Option : Add NBMon into Player without Azure
    void AddNBMonIntoPlayer(NBMonDataSave ThisMonsterInformation)
    {
        ThisMonsterInformation.owner = thisPlayerInformation.Owner;
        // Two six-digit halves give a twelve-digit id.
        ThisMonsterInformation.uniqueId = Random.Range(0, 1000000).ToString("D6") + Random.Range(0, 1000000).ToString("D6");
        // The player's team takes up to four; e.g. with four already present, the fifth goes to
        // stellaPlayerInformation.
        if (thisPlayerInformation.teamList.Count < 4)
        {
            thisPlayerInformation.teamList.Add(ThisMonsterInformation);
        }
        else
        {
            stellaPlayerInformation.teamList.Add(ThisMonsterInformation);
        }
    }

    //Azure Function : Player Capture WildMonster
    void AzureCaptureFunction(int DataID)
    {
        PlayFab.CloudScriptModels.ExecuteFunctionRequest functionParams = new PlayFab.CloudScriptModels.ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey() //Obtained on login
            {
                Id = PlayFab.PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFab.PlayFabSettings.staticPlayer.EntityType
            },
            FunctionName = "CapturedWildMonster",
            FunctionParameter = new Dictionary<string, object>() { { "DataID", DataID } },
            GeneratePlayStreamEvent = false, //Generate a playstream event for the call 
        };
        // The callbacks run later, after this ball is destroyed, so they use only fields and scene
        // lookups, not this GameObject.
        PlayFabCloudScriptAPI.ExecuteFunction(functionParams, (PlayFab.CloudScriptModels.ExecuteFunctionResult result) =>
        {
            Debug.Log(string.Format("Monster Successfully Captured!, Time Taken: {0} ms", (result.ExecutionTimeMilliseconds)));

            string jsonResult = result.FunctionResult.ToString();
            // The function's JSON result is read as the NBMonDataSave that the catch canvas shows.
            CapturedNBMon = JsonConvert.DeserializeObject<NBMonDataSave>(jsonResult);
            NBMonCatchCanvas catchCanvas = GameObject.Find("NBMonCatchedCanvas").GetComponent<NBMonCatchCanvas>();
            catchCanvas.CapturedNBMonData = CapturedNBMon;
            catchCanvas.InsertCapturedNBMonValue(CapturedNBMon);

            NBMon_Database = GameObject.Find("WildNBMon_Database").GetComponent<WildNBMon_Database>();
            if (releaseMonster.GetComponent<IncrementOnDestroy>() != null && releaseMonster.GetComponent<DialogueSystemTrigger>() != null)
            {
                NBMon_Database.CatchedNBMonToDialogueSystemVariable(releaseMonster.name, releaseMonster.GetComponent<IncrementOnDestroy>(), releaseMonster.GetComponent<DialogueSystemTrigger>());
            }

        }, (PlayFabError error) =>
        {
            // On error only a report is logged.
            Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
        }
        );
    }


}
