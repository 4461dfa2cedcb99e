using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreenManager : MonoBehaviour
{
    private string loadSceneName;
    public static LoadingScreenManager instances;

    void OnEnable()
    {
        instances = this;
    }

    public void CallNextScene(string sceneName) //This function will call the coroutine CallNextScene 
    {
        // Stored in a field because the coroutine reads it one second later; a second call before
        // then overwrites the name.
        loadSceneName = sceneName;
        StartCoroutine(WaitAndCallNextScene(1f));
    }

   IEnumerator CallNextScene() //This coroutine will start the load async operation and set it as not able to be activated 
    {
        // Loaded additively, so whatever scenes are open now stay loaded next to it.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(loadSceneName, LoadSceneMode.Additive);

        while (!asyncLoad.isDone) //While loop that waits until the scene is done laoding 
        {
            yield return null;
        }
   }

    IEnumerator WaitAndCallNextScene(float waitTime) //This IEnumerator will start a coroutine to wait to display a message and afterwards call the CallNextScene coroutine
    {
        yield return new WaitForSeconds(waitTime);
        // Only the string overload is public; the parameterless coroutine is started here after
        // the delay.
        StartCoroutine(CallNextScene());
    }
}
