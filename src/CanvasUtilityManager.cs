/*
 * Shows a location-name banner when the player enters a differently named area, and plays the
 * battle-start canvas effect. A cooldown flag gates the banner: after each showing it turns false,
 * then Update starts WaitAllowLocationCanvas, which sets it true again after
 * locationCanvasCooldown seconds. The latest enabled instance is kept in the static field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;


public class CanvasUtilityManager : MonoBehaviour
{
    public static CanvasUtilityManager instances;

    public UCanvasBattleStart uCanvasBattleStart;
    public UCanvasLocationText uCanvasLocationText;

    public bool DebugMode;

    /// <summary>
    /// Starts false, so no banner can appear until the first cooldown has passed after the object
    /// starts updating.
    /// </summary>
    bool canShowLocationCanvas;
    [SerializeField] float locationCanvasCooldown = 2f;

    [SerializeField] TextMeshProUGUI locationNameText;

    [Header("Battle Transition Canvas Component")] 
    public GameObject BattleTransitionCanvas;

    public string currentLocationName = "Pondry Hills";

    void OnEnable()
    {
        instances = this;
    }



    void Start()
    {
        if (DebugMode)
        {
            WildBattleTrigger("Wild");
            Debug.Log("j");
        }

        // Replaces the default name with the spawn data's last location, so entering that same
        // area right after spawning shows no banner.
        currentLocationName = PlayerManagerScene.instances.spawnDataRelated.CurrentRealmLastLocation;
    }

    void Update()
    {
        if(canShowLocationCanvas == false)
        {
            StartCoroutine(WaitAllowLocationCanvas(locationCanvasCooldown));
        }    
    }

    /// <summary>
    /// Shows the banner only when the cooldown allows it and the name differs; for example, two
    /// triggers for the same area in a row show it once.
    /// </summary>
    public void TriggerLocationCanvas(string locationName)
    {
        if(canShowLocationCanvas == true && currentLocationName != locationName)
        {
            currentLocationName = locationName;
            locationNameText.text = locationName;
            uCanvasLocationText.LocationTextCanvasTrigger();
            canShowLocationCanvas = false;
        }
    }

    public void WildBattleTrigger(string BattleType)
    {
        Debug.Log("Wild battle trigger");
        uCanvasBattleStart.BattleStartFeel();
        uCanvasBattleStart.WhiteBG.color = Color.white;
        Color tmp = uCanvasBattleStart.WhiteBG.color;
        uCanvasBattleStart.WhiteBG.color = tmp;

        StartCoroutine(WaitShowBattle(uCanvasBattleStart.BloomDuration + uCanvasBattleStart.ShowLoadingTextandElementalTimer));
    }

    IEnumerator WaitShowBattle(float time)
    {
        yield return new WaitForSeconds(time);
    }

    IEnumerator WaitAllowLocationCanvas(float time)
    {
        yield return new WaitForSeconds(time);
        canShowLocationCanvas = true;
    }
}
