/*
 * Loads a target scene named by enum or by hand, either replacing or adding to the open scenes,
 * synchronously or asynchronously, and optionally from Start. The loading-screen path instead adds
 * the loading screen scene. A one-shot sceneLoaded handler then unloads the starting scene and
 * asks LoadingScreenManager to load the target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    public enum SceneId
    {
        None,
        TopDownDemo,
        TurnBased,
        MiniIsland
    }
    public enum LoadingMethod
    {
        Single,
        Additive
    }

    public enum OnLoadUI
    {
        NormalLoading,
        BattleStart,
        BattleEnd
    }

    public SceneId sceneId;
    public bool useManualSceneName;
    public string sceneName;
    public LoadingMethod loadingMethod;

    public OnLoadUI onLoadUI;
    public bool async;

    public bool runAuto;

    string loadingScreenName = "LoadingScreen";

    private string initialScene;
    private int initialSceneBuildIndex;

    void Start()
    {
        if(!useManualSceneName)
        {
            // Enum names serve as scene names, so SceneId.MiniIsland loads the scene named
            // MiniIsland.
            sceneName = sceneId.ToString();
        }


        if (runAuto)
        {
            TriggerLoadSceen();
        }
    }

    public void LoadWithLoadingScreen()
    {
        initialScene = SceneManager.GetActiveScene().ToString();
        initialSceneBuildIndex = SceneManager.GetActiveScene().buildIndex;
        // The loading screen comes in beside this scene; once it is loaded, TriggerLoadingScreen
        // unloads this scene and has the loading screen load sceneName.
        SceneManager.sceneLoaded += TriggerLoadingScreen;
        SceneManager.LoadScene(loadingScreenName, LoadSceneMode.Additive);
    }

    void TriggerLoadingScreen(Scene scene, LoadSceneMode mode)
    {
        // Unsubscribing first makes the handler run for this one load only, not for later scene
        // loads.
        SceneManager.sceneLoaded -= TriggerLoadingScreen;
        Debug.Log(scene);
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(loadingScreenName));
        // The starting scene is unloaded by the build index saved in LoadWithLoadingScreen.
        SceneManager.UnloadSceneAsync(initialSceneBuildIndex);
        LoadingScreenManager.instances.CallNextScene(sceneName);
        SceneManager.UnloadSceneAsync("LoadingScreen");
    }

    public void TriggerLoadSceen()
    {
        LoadSceneMode toLoad = LoadSceneMode.Single;
        if (loadingMethod == LoadingMethod.Single)
        {
            toLoad = LoadSceneMode.Single;
        }
        else if (loadingMethod ==LoadingMethod.Additive)
        {
            toLoad = LoadSceneMode.Additive;
        }

        if (async)
        {
            // The async operation is started and not awaited, so the call returns before the scene
            // is loaded.
            SceneManager.LoadSceneAsync(sceneName, toLoad);
            return;
        }

            SceneManager.LoadScene(sceneName, toLoad);
    }
}
