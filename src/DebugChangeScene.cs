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
        // Subscribed after the load call and never removed, so each call adds another handler.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("OnSceneLoaded: " + scene.name);
        Debug.Log("On Scene Loaded");

        CanvasUtilityManager.instances.uCanvasBattleStart.BattleStartFade();
    }

}
