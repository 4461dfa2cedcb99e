/*
 * Configures a thrown capture item and handles what happens when it hits something. Start takes
 * the last thrown item from the scene's RealmInventoryCanvas, tags lure and distraction items,
 * then copies the mesh and renderer settings from the entry for that item type. On impact, lure
 * items are swapped for the item's lure prefab and capture or distraction items are destroyed
 * after 0.3 seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class ThrowableItemData : MonoBehaviour
{
    public Items ThisThrowableObjectItem;

    [Header("Game Object")]
    public GameObject CollidedGameObject;
    public bool CallItOnce;
    public List<string> ForbiddenTags;
    
    [Header("Mesh Renderers")]
    public MeshRenderer ThisObjectMeshRenderer;
    public MeshFilter ThisObjectMeshFilter;
    public List<FeelThrowBallMeshRenderers> MeshRendererDataForEachCategory;
    public GameObject BerryGFX;
    
    void Start()
    {
        // FindObjectOfType picks the first RealmInventoryCanvas found.
        ThisThrowableObjectItem = FindObjectOfType<RealmInventoryCanvas>().LastThrownItem;
        
        if (ThisThrowableObjectItem.CaptureItemType == CaptureItemType.NBMonLureItem)
        {
            gameObject.tag = "NBMonLureItem";
        }

        if (ThisThrowableObjectItem.CaptureItemType == CaptureItemType.NBMonDistractionItem)
        {
            gameObject.tag = "NBMonDistractionItem";
        }
        
        // Runs after ThisThrowableObjectItem is set, because the lookup keys on its
        // CaptureItemType.
        ChangeMeshRenderer();
    }
    
    public void ChangeMeshRenderer()
    {
        FeelThrowBallMeshRenderers CategoryMatch =
            FindMeshRenderersForType(ThisThrowableObjectItem.CaptureItemType);

        // With no matching entry, the object keeps its own mesh and materials; either field of a
        // matching entry may also be left empty to keep that part.
        if (CategoryMatch != null)
        {
            if(CategoryMatch.MeshRendererObject != null)
            {
                ThisObjectMeshRenderer.materials = CategoryMatch.MeshRendererObject.sharedMaterials;
                ThisObjectMeshRenderer.shadowCastingMode = CategoryMatch.MeshRendererObject.shadowCastingMode;
                ThisObjectMeshRenderer.lightProbeUsage = CategoryMatch.MeshRendererObject.lightProbeUsage;
                ThisObjectMeshRenderer.allowOcclusionWhenDynamic = CategoryMatch.MeshRendererObject.allowOcclusionWhenDynamic;
            }

            if (CategoryMatch.MeshFilterObject != null)
            {
                ThisObjectMeshFilter.mesh = CategoryMatch.MeshFilterObject.sharedMesh;
            }
        }
    }
    
    public FeelThrowBallMeshRenderers FindMeshRenderersForType(CaptureItemType CaptureItemType)
    {
        // Returns the first entry whose type matches, so later duplicates for the same type are
        // ignored; null if none match.
        foreach (FeelThrowBallMeshRenderers entry in MeshRendererDataForEachCategory)
        {
            if (entry.ItemCaptureType == CaptureItemType)
            {
                return entry;
            }
        }

        return null;
    }
    
    public void ItemLureUponImpact()
    {
        if (ThisThrowableObjectItem.CaptureItemType == CaptureItemType.NBMonLureItem)
        {
            // CallItOnce stops repeated impact calls from spawning more than one lure item.
            if (!CallItOnce)
            {
                CallItOnce = true;
                TransformIntoItem();
            }
        }
    }

    private void TransformIntoItem()
    {
        // The spawned lure item is placed at the thrown object's current position and named after
        // the item.
        GameObject GrabItem = Instantiate(ThisThrowableObjectItem.LureItemPrefabToSpawn);

        if (BerryGFX != null)
        {
            Instantiate(BerryGFX, GrabItem.transform);
        }


        Vector3 newPos = transform.position;

        GrabItem.transform.position = newPos;

        GrabItem.name = ThisThrowableObjectItem.Name;

        // The spawned item is removed after 10 seconds, while the thrown object is destroyed at
        // once.
        Destroy(GrabItem, 10f);
        Destroy(gameObject);
    }

    public void UponImpact()
    {
        if (ThisThrowableObjectItem != null)
        {
            // Capture items are retagged "Door" for the 0.3 seconds before they are destroyed;
            // lure items are not handled here.
            if (ThisThrowableObjectItem.CaptureItemType == CaptureItemType.NBMonCaptureItem)
            {
                this.gameObject.tag = "Door";
                Destroy(gameObject, 0.3f);
            }

            if (ThisThrowableObjectItem.CaptureItemType == CaptureItemType.NBMonDistractionItem)
            {
                Destroy(gameObject, 0.3f);
            }
        }
    }
}
