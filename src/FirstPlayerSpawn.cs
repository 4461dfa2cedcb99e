/*
 * On scene start, decides whether to spawn the player. Debug mode forces the spawn flag on. A
 * spawn happens only when the flag is set and the scene's existing player object is inactive; the
 * flag is then cleared and a quest panel is created. Otherwise the main camera is turned off when
 * an existing player is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Opsive.Shared.Events;

public class FirstPlayerSpawn : MonoBehaviour
{
    [Header("Main Components")] 
    [SerializeField] private CheckCanSpawn checkCanSpawn;
    [SerializeField] private QuestManager questManager;
    
    [Header("Debug Components")]
    [SerializeField] private GameObject ExistingPlayerObject;
    [SerializeField] private Camera MainCamera;
    public bool DebugMode = false;

    void Start()
    {
        if (!checkCanSpawn.canSpawn && DebugMode == true)
        {
            checkCanSpawn.canSpawn = true;
        }

        if (checkCanSpawn.canSpawn == true && !ExistingPlayerObject.activeInHierarchy)
        {
            MainCamera.gameObject.SetActive(true);
            
            GameObject.FindGameObjectWithTag("MusicManager");
         
            PlayerManagerScene.instances.SpawnStart();
            // Because the flag is cleared, a later Start sees canSpawn false unless debug mode
            // sets it again.
            checkCanSpawn.canSpawn = false;
            questManager.InstantiateQuestPanelPrefab();
        }
        else
        {
            if (ExistingPlayerObject.activeInHierarchy)
            {
                MainCamera.gameObject.SetActive(false);
            }
        }
    }

    
}
