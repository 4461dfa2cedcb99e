/*
 * Moves between the overworld scene and a battle scene. LoadBattleLogic hides the player,
 * remembers the current scene and music, and loads the battle. EndBattleLogic reloads the
 * remembered scene and either repositions the existing player or respawns one once the scene has
 * loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleTransitionManager : MonoBehaviour
{
    public bool battleIsRunning;

    public GameObject playerObject;
    public Transform playerReSpawnLocation;

    public string currentSceneName;
    public static BattleTransitionManager instances;
    public LastMusicNamePrefab ThePrefab;
    public string LastMusicname;

    private void OnEnable()
    {
        instances = this;
    }

    void Start()
    {
        playerObject = GameObject.FindGameObjectWithTag("Player");
    }

    public void LoadBattleLogic(string loadBattleName)
    {
        if (playerObject != null)
        {
            playerObject.SetActive(false);
        }


        // Recorded before loading, so EndBattleLogic knows which scene to return to.
        currentSceneName = SceneManager.GetActiveScene().name;

        var musicManager = GameObject.FindGameObjectWithTag("MusicManager");
        musicManager.GetComponent<MusicManager>().StopCurrentMusic();

        // Keeps the names of the music that was playing before the battle replaced it.
        ThePrefab.LastMusicName = ThePrefab.CurrentMusicName;
        LastMusicname = musicManager.GetComponent<MusicManager>().currentMusic.audioName;

        battleIsRunning = true;
        Debug.Log("Battle is Running!");

        SceneManager.LoadScene(loadBattleName);
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
       Debug.Log(scene.name);
       var musicManager = GameObject.FindGameObjectWithTag("MusicManager");
       Debug.Log("Loaded Triggere Here");
       CanvasUtilityManager.instances.uCanvasBattleStart.BattleStartFade();
    }

    public void EndBattleLogic()
    {
        var musicManager = GameObject.FindGameObjectWithTag("MusicManager");

        battleIsRunning = false;

        SceneManager.LoadScene(currentSceneName);

        if (PlayerManagerScene.instances.existingPlayer == false)
        {
            // The handler removes itself on its first call, so it runs only for the next scene
            // load.
            SceneManager.sceneLoaded += RespawnPlayerAfterBattle;
        }
        else
        {
            PlayerManagerScene.instances.RepositionExistingPlayer();
        }

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }


    public void RespawnPlayerAfterBattle(Scene scene, LoadSceneMode mode)
    {
        PlayerManagerScene.instances.SpawnAfterBattle();
        SceneManager.sceneLoaded -= RespawnPlayerAfterBattle;

        // FindObjectsOfType with true also returns inactive objects, which lets the hidden HUD
        // canvas be found by name and turned back on.
        var HUDNavigationCanvasTemp = System.Array.Find(FindObjectsOfType<Transform>(true), t => t.name == "[HUD Navigation Canvas]").gameObject;
        HUDNavigationCanvasTemp.SetActive(true);
    }

}
