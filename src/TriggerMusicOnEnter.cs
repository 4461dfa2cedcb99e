/*
 * When a collider tagged Player Collider enters, requests this area's music and records it as both
 * current and last track in the shared LastMusicNamePrefab. It then moves the respawn point to
 * SpawnerID, stores locationName as the realm's last location and shows that name on the location
 * canvas.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using UnityEngine.Serialization;

public class TriggerMusicOnEnter : MonoBehaviour
{
    public string musicName;
    public string locationName;
    [FormerlySerializedAs("MusicPrefabName")]
    public LastMusicNamePrefab LastMusicNamePrefab;
    public int SpawnerID = 1;
    private void OnTriggerEnter(Collider collision)
    {
        if(collision.tag == "Player Collider")
        {
            GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>().PlayMusic(musicName);
            LastMusicNamePrefab.CurrentMusicName = musicName;
            LastMusicNamePrefab.LastMusicName = musicName;
            if (PlayerSpawnerLocations.instance != null)
            {
                PlayerSpawnerLocations.instance.UpdateSpawner(SpawnerID);
            }
            PlayerManagerScene.instances.spawnDataRelated.CurrentRealmLastLocation = locationName;

            // Trigger DisplayLocation UI
            CanvasUtilityManager.instances.TriggerLocationCanvas(locationName);
        }
    }
}
