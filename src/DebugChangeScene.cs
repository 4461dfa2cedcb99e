using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Debug shortcut that plays the battle-start effect and then loads the turn-based scene.
/// </summary>
public class DebugChangeScene : MonoBehaviour
{
    public void LoadBattle()
    {
        CanvasUtilityManager.instances.uCanvasBattleStart.BattleStartFeel();
        StartCoroutine(ChangeScene(0.1f));
    }

    IEnumerator ChangeScene(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        SceneManager.LoadScene("TurnBased");
        // Subscribed after the load call, which completes on a later frame; the handler removes
        // itself, so the fade runs once for this load only.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        Debug.Log("OnSceneLoaded: " + scene.name);
        Debug.Log("On Scene Loaded");

        CanvasUtilityManager.instances.uCanvasBattleStart.BattleStartFade();
    }

}
