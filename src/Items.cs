/*
 * Extends the ItemsPlayFab item data with Unity asset references: an icon, graphics, a lure prefab
 * and an artifact mesh.
 */
using UnityEngine;

[System.Serializable]
public class Items : ItemsPlayFab
{
    public Sprite Icon;
    public GameObject GFXComponent;
    public GameObject LureItemPrefabToSpawn;

    [Header("Artifact Item Components")]
    public GameObject ArtifactMesh;
}
