/*
 * Handles the player character across scene changes: spawning it, linking the camera and HUD, and
 * restoring its place after a battle. Start treats a SpawnInit that is present but inactive as a
 * sign that a player already exists; SpawnStart instead creates a new player at the scene's first
 * spawn location. RecordSceneInformation saves the active scene name and the player's transform
 * into spawnDataRelated. When an existing player was detected, SpawnAfterBattle writes that
 * transform back onto the Player-tagged object, then marks the battle as not started and plays a
 * fixed track.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Opsive.Shared.Camera;

public class PlayerManagerScene : MonoBehaviour
{
    public GameObject player1;
    public GameObject currentPlayer;
    public SpawnDataRelated spawnDataRelated;

    public string lastSceneName;
    public GameObject SpawnInit;
    [SerializeField]
    private bool SpawnInitDeactivated;
    public bool existingPlayer;
    public bool spawnedAfterBattle;

    [Header("LoadNewScene_NBMonUICanvas")]
    public bool DebugLoadNewScene_NBMonUICanvas = true;
    public LoadNewScene_NBMonUICanvas PrefabVersionOfLoadNewScene_NBMonUICanvas;

    public static PlayerManagerScene instances;

    private void OnEnable()
    {
        // Unlike the other singletons here, the first enabled copy keeps the slot.
        if(instances == null)
        {
            instances = this;
        }
    }

    public void Start()
    {
        // The prefab reference is looked up only when it is unassigned and an
        // NBMonInventory-tagged object exists.
        if(PrefabVersionOfLoadNewScene_NBMonUICanvas == null && GameObject.FindGameObjectWithTag("NBMonInventory"))
        {
            PrefabVersionOfLoadNewScene_NBMonUICanvas = GameObject.FindObjectOfType<LoadNewScene_NBMonUICanvas>().ThisObjectAsPrefab;
        }

        //For debug purpose on unity editor.
        if (PrefabVersionOfLoadNewScene_NBMonUICanvas != null && DebugLoadNewScene_NBMonUICanvas == true)
        {
            PrefabVersionOfLoadNewScene_NBMonUICanvas.MainSceneBlackScreen = false;
            PrefabVersionOfLoadNewScene_NBMonUICanvas.NBMonUIActive = false;
            PrefabVersionOfLoadNewScene_NBMonUICanvas.NBMonUISceneBlackScreen = false;            
        }

        // An inactive SpawnInit means the player is already in the scene, which is the condition
        // SpawnAfterBattle checks before repositioning.
        if ((SpawnInit != null) && (!SpawnInit.activeInHierarchy))
        {
            SpawnInitDeactivated = true;
            existingPlayer = true;
        }
    }

    private void Update()
    {
        if (currentPlayer == null)
        {            
            // Searches by tag every frame until a Player-tagged object is found.
            currentPlayer = GameObject.FindGameObjectWithTag("Player");
        }
    }

    public void SpawnStart()
    {
        Debug.Log(this.gameObject.name);
        var spawnDetails = ThisSceneInfo.instances.firstSpawnLocation.location.transform;
        Debug.Log(spawnDetails.localPosition);
        // Uses the spawn point's world position together with its local rotation.
        GameObject player = SpawnPlayer(player1, spawnDetails.position, spawnDetails.localRotation);
        player.name = "Player Character";
        currentPlayer = player;
        CameraFind(player);
        HUDPlayerFinder.instances.AllocatePlayerController();
    }

    public void SpawnAfterBattle()
    {
        if (SpawnInitDeactivated == true && existingPlayer == true)
        {
            var playerReset = GameObject.FindGameObjectWithTag("Player");
            playerReset.transform.position = spawnDataRelated.lastTransformPosition;
            playerReset.transform.rotation = spawnDataRelated.lastTransformRotation;
        }

        BattleTrigger.instances.gameStarted = false;

        GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>().PlayMusic("Pondry Hills");
    }

    public void RepositionExistingPlayer()
    {
        spawnedAfterBattle = true;
    }

    private void CameraFind(GameObject player)
    {
        Camera camera = CameraUtility.FindCamera(null);
        if (camera == null)
        {
            return;
        }
        // Hands the new player to the Opsive camera controller; if no camera is found, the method
        // returns and the camera is left unchanged.
        camera.GetComponent<Opsive.UltimateCharacterController.Camera.CameraController>().Character = player;
    }

    public GameObject SpawnPlayer(GameObject spawnObject, Vector3 spawnPosition, Quaternion spawnRotation)
    {
        return Instantiate(spawnObject, spawnPosition, spawnRotation);
    }

    public void RecordSceneInformation(GameObject player)
    {
        lastSceneName = SceneManager.GetActiveScene().name;
        // These are local values, and SpawnAfterBattle applies them as world position and
        // rotation, so the two agree only when the player has no parent, or a parent at the origin
        // with no rotation or scale.
        spawnDataRelated.lastTransformPosition = player.transform.localPosition;
        spawnDataRelated.lastTransformRotation = player.transform.localRotation;
    }
}
