/*
 * Drives the death and respawn screens for one character. OnDeathSituation starts a countdown when
 * the character's "Death" ability is active. Update counts down on RespawnerUI and fades
 * DeathCanvas in while State is Death. OnRespawnSituation hides the countdown, spawns a
 * short-lived effect and sets State so that Update fades the canvas out and then marks the player
 * Alive.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Opsive.Shared.Events;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Character.Abilities;
using Opsive.UltimateCharacterController.StateSystem;

public class RespawnerScript : MonoBehaviour
{
    [Header("Components")]
    public Opsive.UltimateCharacterController.Character.UltimateCharacterLocomotion ThisPlayerCharacterLocomotion;
    public GameObject RespawnerUI;
    public TextMeshProUGUI CounterText;
    public GameObject SpawnerGFX;
    public CanvasGroup DeathCanvas;

    [Header("Timer Components")]
    public float DeathTimer;
    public float GFXDuration;
    float ActualDeathTimer;
    public float FadeInSpeedRate = 2f;

    [Header("Player Condition")]
    public PlayerConditionState State;

    public void OnDeathSituation()
    {
        foreach (Ability ability in ThisPlayerCharacterLocomotion.Abilities)
        {
            // The check on RespawnerUI keeps repeated calls during one death from restarting the
            // countdown.
            if(ability.State == "Death" && ability.IsActive && RespawnerUI.activeInHierarchy == false)
            {
                RespawnerUI.gameObject.SetActive(true);

                ActualDeathTimer = DeathTimer;

                State = PlayerConditionState.Death;
            }
        }
    }

    public void OnRespawnSituation()
    {
        RespawnerUI.gameObject.SetActive(false);

        State = PlayerConditionState.OnRespawn;

        // Spawned as a child so it starts at this object's position, lifted 2 units, then detached
        // so it stays where the player respawned; it is destroyed after GFXDuration seconds.
        GameObject GFXObject = Instantiate(SpawnerGFX, this.transform);
        
        GFXObject.transform.position += new Vector3(0f, 2f, 0f);

        GFXObject.transform.parent = null;

        Destroy(GFXObject, GFXDuration);
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (RespawnerUI.activeInHierarchy)
        {
            if (ActualDeathTimer > 0)
            {
                ActualDeathTimer -= Time.deltaTime;

                // Rounding up shows whole seconds: with 2.3 seconds left it shows 3, and it shows
                // 0 only once the timer passes zero.
                CounterText.text = Mathf.CeilToInt(ActualDeathTimer).ToString("F0");
            }
            else
            {
                // The UI closes when the countdown ends, but State stays Death until
                // OnRespawnSituation runs.
                RespawnerUI.SetActive(false);
            }
        }

        if (State == PlayerConditionState.Death)
        {
            if (DeathCanvas.alpha < 1f)
            {
                // With FadeInSpeedRate 2 the canvas goes from 0 to 1 in about half a second; the
                // fade out uses the same rate.
                DeathCanvas.alpha += Time.deltaTime * FadeInSpeedRate;
            }
        }

        if(State == PlayerConditionState.OnRespawn)
        {
            if(DeathCanvas.alpha > 0f)
            {
                DeathCanvas.alpha -= Time.deltaTime * FadeInSpeedRate;
            }
            else
            {
                // Alive is set only after the alpha has reached 0, which ends the fade.
                State = PlayerConditionState.Alive;
            }
        }
    }
}
