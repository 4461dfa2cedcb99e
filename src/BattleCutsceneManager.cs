/*
 * Picks and plays Slate cutscenes for each battle moment, and keeps the main camera on the Slate
 * camera's pose while that camera is active. ChooseCutscene maps a CutsceneType to one of the
 * inspector lists through ChooseCutsceneList, stops whatever is playing and starts a looping
 * entry. For shared attacks it hands off instead to PlaySharedAttackCutscene, which parents
 * SharedCutsceneParent under a monster and takes it back after a delay. Every ChooseCutscene call
 * records its arguments so that EnableDisableDynamicCamera can replay the last request after
 * toggling canRunCutsceneManager.
 */
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
using Slate;
using DG.Tweening;
using UnityEngine;

public class BattleCutsceneManager : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable, so it refers to the manager that was enabled most recently.
    /// </summary>
    public static BattleCutsceneManager instances;

    [Header("Cutscene Data")]
    //Defines what type of cutscene is currently playing
    public Cutscene currentCutscene;
    /// <summary>
    /// Written by ChooseCutsceneList with the name of the list it picked, or "none" for a type it
    /// does not match.
    /// </summary>
    public string currentlyPlaying;

    /// <summary>
    /// While false, ChooseCutscene only stops the current cutscene and plays nothing.
    /// EnableDisableDynamicCamera toggles it.
    /// </summary>
    public bool canRunCutsceneManager = true;
    [Header("Dynamic Camera Button Components")]
    public GameObject DynamicCameraDisableObject;

    [Header("MMFloatingTextSpawner")]
    public Transform MainCamera;
    /// <summary>
    /// Whenever this camera is active in the hierarchy, Update copies its position and rotation to
    /// MainCamera every frame.
    /// </summary>
    public Transform SlateCamera;
    public MMFloatingTextSpawner MMFloatingTextSpawner;

    [Header("Default Camera Position")]
    public Vector3 CameraPosition;
    public Quaternion CameraRotation;

    /// <summary>
    /// PlaySharedAttackCutscene parents this object under an attacking monster, and it is later
    /// moved back under this manager.
    /// </summary>
    [Header("Shared Cutscene Parent")]

    public GameObject SharedCutsceneParent;

    /// <summary>
    /// Uniform local scale for SharedCutsceneParent. The X component is negated for monsters in any
    /// slot other than 0, which mirrors the effect.
    /// </summary>
    public float Scale = 0.3333333f;

    public List<Cutscene> idleCutscenes;
    public List<Cutscene> startingCutscenes;
    public List<Cutscene> startingCutscenesBoss;
    public List<Cutscene> choosingCutscenes;
    public List<Cutscene> endingCutscenes;

    /// <summary>
    /// These four lists are picked by the castingSPAttackNBMon values, one list for each team and
    /// slot.
    /// </summary>
    public List<Cutscene> NBMonTeam1_Slot0_SpecialAttackCutscene;
    public List<Cutscene> NBMonTeam1_Slot1_SpecialAttackCutscene;
    public List<Cutscene> NBMonTeam2_Slot0_SpecialAttackCutscene;
    public List<Cutscene> NBMonTeam2_Slot1_SpecialAttackCutscene;

    public List<Cutscene> battleCutscenes;
    public List<Cutscene> enemyBattleCutscenes;
    public List<Cutscene> teamCutscenes;
    public List<Cutscene> enemyCutscenes;

    /// <summary>
    /// PlaySharedAttackCutscene plays a random entry from this list, whatever CutsceneType was
    /// passed to ChooseCutscene.
    /// </summary>
    public List<Cutscene> sharedNBMonAttackingCutscenes;


    private void OnEnable()
    {
        instances = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Makes the disable object's visibility match the starting value of the flag.
        if(canRunCutsceneManager)
        {
            DynamicCameraDisableObject.SetActive(false);
            return;
        }
        DynamicCameraDisableObject.SetActive(true);
    }


    /// <summary>
    /// These fields hold the arguments of the latest ChooseCutscene call so
    /// EnableDisableDynamicCamera can replay it. They are stored even when the manager is disabled.
    /// </summary>
    BattleCutsceneManager.CutsceneType Temp_CurrentCutsceneType;
    bool Temp_UseCutsceneName;
    NBMonOnScreen Temp_ThisNBMon;
    NBMonOnScreen.SkillThisTurn Temp_CurrentMove;
    public void EnableDisableDynamicCamera()
    {
        if(canRunCutsceneManager)
        {
            DynamicCameraDisableObject.SetActive(true);
            canRunCutsceneManager = false;
        }
        else
        {
            DynamicCameraDisableObject.SetActive(false);
            canRunCutsceneManager = true;
        }

        // Replays the last request as a non-shared cutscene. If the manager was just disabled,
        // this only stops the current cutscene. If it was just enabled, it starts an entry from
        // the recorded list.
        ChooseCutscene(Temp_CurrentCutsceneType, Temp_UseCutsceneName, Temp_ThisNBMon, Temp_CurrentMove, false);
    }

    // Update is called once per frame
    public void Update()
    {

        if(SlateCamera.gameObject.activeInHierarchy)
        {
            // Tweens with zero duration place the camera on the Slate camera's pose at once, so
            // nothing is animated.
            MainCamera.transform.DOMove(SlateCamera.position, 0);  
            MainCamera.transform.DORotateQuaternion(SlateCamera.rotation, 0);
        }
   
    }


    public void StopCutscene()
    {
        // Stops playback and returns the camera to its stored default pose.
        currentCutscene.Stop();
        MainCamera.transform.DOMove(CameraPosition, 0);  
        MainCamera.transform.DORotateQuaternion(CameraRotation, 0);
    }

    public enum CutsceneType
    {
        idleCutscenes,
        startingCutscenes,
        endingCutscenes,
        startingCutscenesBoss,
        teamCutscenes,
        enemyCutscenes,
        battleCutscenes,
        choosingCutscenes,
        enemyBattleCutscenes,
        castingSPAttackNBMon_T1_S0,
        castingSPAttackNBMon_T1_S1,
        castingSPAttackNBMon_T2_S0,
        castingSPAttackNBMon_T2_S1
    }

    public void ChooseCutscene(CutsceneType cutsceneType, bool useCutsceneName = false, NBMonOnScreen nBMonOnScreen = null, NBMonOnScreen.SkillThisTurn move = null, bool SharedBattleCutscene = false)
    {

        Temp_CurrentCutsceneType = cutsceneType;
        Temp_UseCutsceneName = useCutsceneName;
        Temp_ThisNBMon = nBMonOnScreen;
        Temp_CurrentMove = move;

        if (!canRunCutsceneManager)
        {
            if (currentCutscene != null)
            {
                currentCutscene.Stop();
            }
            return;
        }
        // Every enum value has a branch in ChooseCutsceneList, so a null list can only come from a
        // value outside the enum.
        List<Cutscene> ChosenCutscene = ChooseCutsceneList(cutsceneType);
        
        // Compares the playing cutscene with one randomly drawn entry. On a match, a non-shared
        // request returns without restarting anything, while a shared request always goes on.
        if(currentCutscene == ChosenCutscene[UnityEngine.Random.Range(0, ChosenCutscene.Count)] && !SharedBattleCutscene)
        {
            return;
        }


        if(currentCutscene != null)
        {

            currentCutscene.Stop();
        }
        if(useCutsceneName == true)
        {
            // Looks for an entry whose name is the literal string "name", and falls back to the
            // list's first entry if none has it.
            currentCutscene = FindCutsceneByName(ChosenCutscene, "name");
        }
        else
        {   

            // This draw is independent of the draw in the check above, so it may pick a different
            // entry.
            currentCutscene = ChosenCutscene[UnityEngine.Random.Range(0, ChosenCutscene.Count)];

        }
        if(SharedBattleCutscene == false)
        {
            // Non-shared cutscenes loop until a later ChooseCutscene or StopCutscene stops them.
            currentCutscene.playingWrapMode = Cutscene.WrapMode.Loop;
            currentCutscene.Play();

            // If an earlier shared attack left SharedCutsceneParent under a monster, it is moved
            // back under this manager.
            if(SharedCutsceneParent.transform.parent != this.transform)
            {
                UnparentSharedCutsceneFromNBMonToCutsceneManager();
                return;
            }
        }
        else
        {
    
            // The entry just taken from the typed list is replaced inside PlaySharedAttackCutscene
            // before it is ever played.
            PlaySharedAttackCutscene(nBMonOnScreen);
        }
    }

    //THIS IS FOR PLAYING THE CUTSCENES oF MOVES THAT ARE COMMON TO BOTH

    public void PlaySharedAttackCutscene(NBMonOnScreen nBMonOnScreen)
    {
        if(nBMonOnScreen == null)
        {
            // A null monster falls back to the first entry of the battle manager's monster order.
            nBMonOnScreen = BattleManager.instances.allMonsterOrder[0];
        }
        SharedCutsceneParent.transform.parent = nBMonOnScreen.monsterBridge.transform;
        // A zero local position centres the effect on the monster bridge.
        SharedCutsceneParent.transform.localPosition = Vector3.zero;
        SharedCutsceneParent.transform.rotation = new Quaternion(0, 0, 0 , 0);
        // On both teams, slot 0 gets a positive scale and every other slot mirrors X. For example,
        // Scale 0.333 gives (-0.333, 0.333, 0.333) for slot 1.
        if(nBMonOnScreen.team == "Team 1")
        {
            if(nBMonOnScreen.indexLocation == 0)
            {
                SharedCutsceneParent.transform.localScale = new Vector3(Scale, Scale, Scale);
            }
            else
            {
                SharedCutsceneParent.transform.localScale = new Vector3(-Scale, Scale, Scale);
            }
        }
        else if(nBMonOnScreen.indexLocation == 0)
            {
                SharedCutsceneParent.transform.localScale = new Vector3(Scale,Scale,Scale);
            }
            else
            {
                SharedCutsceneParent.transform.localScale = new Vector3(-Scale,Scale,Scale);
            }
        // The parent is handed back after the movement timer plus 0.2 seconds; a 1.0 second timer,
        // for example, unparents at 1.2 seconds.
        StartCoroutine(UnparentImmediately(ActionLogic.instances.MovementSpeedTimer + 0.2f));
        currentCutscene = sharedNBMonAttackingCutscenes[UnityEngine.Random.Range(0, sharedNBMonAttackingCutscenes.Count)];
        currentCutscene.Play();
    }

    /// <summary>
    /// Waits the given number of seconds, then returns SharedCutsceneParent to this manager.
    /// </summary>
    IEnumerator UnparentImmediately(float timer)
    {
        yield return new WaitForSeconds(timer);
        UnparentSharedCutsceneFromNBMonToCutsceneManager();
        
    }

    public void UnparentSharedCutsceneFromNBMonToCutsceneManager()
    {
        SharedCutsceneParent.transform.parent = this.transform;
    }

    //Returns the Cutscene List based on the CutsceneType enum variable
    List<Cutscene> ChooseCutsceneList(CutsceneType cutsceneType)
    {
        // Each branch records the chosen list's name in currentlyPlaying before returning the
        // list.
        if(cutsceneType == CutsceneType.idleCutscenes)
        {
            currentlyPlaying  = "idleCutscenes";
            return idleCutscenes;
        }
        else if(cutsceneType == CutsceneType.startingCutscenes)
        {   
             currentlyPlaying  = "startingCutscenes";
            return startingCutscenes;
        }
        else if(cutsceneType == CutsceneType.startingCutscenesBoss)
        {
            currentlyPlaying  = "startingCutscenesBoss";
            return startingCutscenesBoss;
        }
        else if(cutsceneType == CutsceneType.endingCutscenes)
        {
            currentlyPlaying  = "endingCutscenes";
            return endingCutscenes;
        }
        else if(cutsceneType == CutsceneType.teamCutscenes)
        {   
            currentlyPlaying  = "teamCutscenes";
            return teamCutscenes;
        }
        else if(cutsceneType == CutsceneType.enemyCutscenes)
        {
            currentlyPlaying  = "enemyCutscenes";
            return enemyCutscenes;
        }
        else if(cutsceneType == CutsceneType.battleCutscenes)
        {
            currentlyPlaying  = "battleCutscenes";
            return battleCutscenes;
        }
        else if(cutsceneType == CutsceneType.choosingCutscenes)
        {
            currentlyPlaying  = "choosingCutscenes";
            return choosingCutscenes;
        }
        else if(cutsceneType == CutsceneType.enemyBattleCutscenes)
        {
            currentlyPlaying  = "enemyBattleCutscenes";
            return enemyBattleCutscenes;
        }
        else if(cutsceneType == CutsceneType.castingSPAttackNBMon_T1_S0)
        {
            currentlyPlaying  = "NBMonTeam1_Slot0_SpecialAttackCutscene";
            return NBMonTeam1_Slot0_SpecialAttackCutscene;
        }
        else if(cutsceneType == CutsceneType.castingSPAttackNBMon_T1_S1)
        {
            currentlyPlaying  = "NBMonTeam1_Slot1_SpecialAttackCutscene";
            return NBMonTeam1_Slot1_SpecialAttackCutscene;
        }
        else if(cutsceneType == CutsceneType.castingSPAttackNBMon_T2_S0)
        {
            currentlyPlaying  = "NBMonTeam2_Slot0_SpecialAttackCutscene";
            return NBMonTeam2_Slot0_SpecialAttackCutscene;
        }
        else if(cutsceneType == CutsceneType.castingSPAttackNBMon_T2_S1)
        {
            currentlyPlaying  = "NBMonTeam2_Slot1_SpecialAttackCutscene";
            return NBMonTeam2_Slot1_SpecialAttackCutscene;
        }
        else 
        {
            currentlyPlaying  = "none";
            return null;
        }
    }

    Cutscene FindCutsceneByName(List<Cutscene> cutsceneDataList, string name)
    {
        // The first match wins when names repeat. With no match, the method returns entry 0.
        foreach (var cutscene in cutsceneDataList)
        {
            if(cutscene.name == name)
            {
                return cutscene;
            }
        }
        return cutsceneDataList[0];
    }
}
