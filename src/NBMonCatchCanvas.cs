/*
 * Shows a popup for a newly captured NBMon. It takes the sprite from the database entry whose name
 * equals the monster's id and fills in the name and level. It then slides the canvas in and, after
 * TimeForShow seconds, fades it and slides it back.
 */
using TMPro;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NBMonCatchCanvas : MonoBehaviour
{
    [Header("Captured NBMon")]
    public Image NBMon2DImage;
    public NBMonDataSave CapturedNBMonData;
    [Header("Canvas")]
    public CanvasGroup CapturedNBMonCanvas;
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI LevelText;

    [SerializeField]
    [Header("NBMon Database")]
    private NBMonDatabase NBMonDatabase;

    [SerializeField]
    [Header("Time To Show Captured NBMon Canvas")]
    private float TimeForShow;

    [SerializeField]
    [Header("DG Value")]
    private float LerpTimeDuration;
    [SerializeField]
    private Transform DefaultPosition;
    [SerializeField]
    private Transform FinishPosition;

    void Start()
    {

    }

    void Update()
    {

    }

    public void InsertCapturedNBMonValue(NBMonDataSave CapturedNBMon)
    {
        // The loop does not stop at a match, so the last entry with that name wins. With no match,
        // the image keeps its previous sprite.
        foreach (NBMonDatabase.MonsterInfo monster in NBMonDatabase.monsters)
        {
            if (CapturedNBMon.monsterId == monster.monsterName)
            {
                NBMon2DImage.sprite = monster.monsterSprite;
            }
        }
        NameText.text = CapturedNBMon.monsterId;
        LevelText.text = "Lv. " + CapturedNBMon.level.ToString();

        StartCoroutine (ShowCapturedNBMon());
        JoinIntoPlayerTeam(CapturedNBMon);
    }

    private void JoinIntoPlayerTeam(NBMonDataSave capturedNBMon)
    {
        
    }

    IEnumerator ShowCapturedNBMon()
    {
        ShowCanvas();
        // WaitForSeconds counts scaled time, so while timeScale is 0 the canvas stays shown.
        yield return new WaitForSeconds(TimeForShow);
        HideCanvas();
    }

    private void ShowCanvas()
    {
        // A fade with zero duration makes the canvas opaque at once. The slide in takes a fixed
        // 0.4 seconds, while hiding uses LerpTimeDuration for both fade and slide.
        CapturedNBMonCanvas.DOFade(1, 0);
        CapturedNBMonCanvas.gameObject.transform.DOLocalMove(FinishPosition.localPosition, 0.4f);
    }

    private void HideCanvas()
    {
        CapturedNBMonCanvas.DOFade(0, LerpTimeDuration);
        CapturedNBMonCanvas.gameObject.transform.DOLocalMove(DefaultPosition.localPosition, LerpTimeDuration);
    }
}
