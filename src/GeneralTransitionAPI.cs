/*
 * Scene change into the current realm. EnterRealm runs once: it takes the scene name by the
 * current realm index, appends the realm title to the loading text, works out the realm cost and
 * plays the battle-start effect. It then waits TransitioningTimer seconds, destroys the sound
 * manager object, waits the canvas's loading timer and loads the scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class GeneralTransitionAPI : MonoBehaviour
{
    public static GeneralTransitionAPI instance;

	[Header("Components")]
    public UCanvasBattleStart UCanvasBattleStart;
	public RealmManager RealmManager;
	public GameObject MMSoundManagerObject;
	public TextMeshProUGUI LoadingText;

	[Header("Transitioning Timer")]
    public float TransitioningTimer = 5f;

	[Header("Scene Names")]
	public List<string> SceneName;

	[SerializeField] bool CallitOnce;
	private void Awake()
	{
		instance = this;
	}

	public void EnterRealm()
    {
		// The flag is never cleared here, so any later call is ignored.
		if (CallitOnce) return;
		CallitOnce = true;

		// SceneName must be ordered like realmDatas, because both use the same realm index.
		string realmSceneName = SceneName[RealmManager.currentRealmIndex];
		// += appends, so any text already in the label stays in front of the title.
		LoadingText.text += RealmManager.realmDatas[RealmManager.currentRealmIndex].title;
		RealmManager.CalculateRealmCost();

		UCanvasBattleStart.BattleStartFeel();
		StartCoroutine(SceneTransitioningTimer(realmSceneName));
    }

    public IEnumerator SceneTransitioningTimer(string SceneName)
	{
        yield return new WaitForSeconds(TransitioningTimer);

		Destroy(MMSoundManagerObject);

		// With the default 5 s timer, the load starts 5 s plus the canvas's loading timer after
		// EnterRealm.
		yield return new WaitForSeconds(UCanvasBattleStart.ShowLoadingTextandElementalTimer);

		Debug.Log(SceneName);
        SceneManager.LoadSceneAsync(SceneName);
    }
}
