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
        SceneManager.LoadScene("MiniIsland");
    }

    void TriggerLoadingScreen(Scene scene, LoadSceneMode mode)
    {
        Debug.Log(scene);
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(loadingScreenName));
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
            SceneManager.LoadSceneAsync(sceneName, toLoad);
            return;
        }

            SceneManager.LoadScene(sceneName, toLoad);
    }
}
