/*
 * Fades a white overlay out once StartTheBattleFunction is called and a black overlay in once
 * BattleFinishedFunction is called, at rates in alpha units per second. Neither flag is reset
 * here.
 */
using UnityEngine;

public class BattleTransitionCanvas : MonoBehaviour
{
    public CanvasGroup WhiteBG;
    public CanvasGroup BlackBG;
    public float WhiteBGTransition = 2f;
    public float BlackBGTransition = 2f;
    public bool StartTheBattle;
    public bool BattleFinished;
    
    void Start()
    {
        WhiteBG.alpha = 1;
    }
    void Update()
    {
        if(StartTheBattle == true)
        {
            if (WhiteBG.alpha > 0)
            {
                // At the default rate of 2 the white layer goes from 1 to 0 in about half a
                // second.
                WhiteBG.alpha -= Time.deltaTime * WhiteBGTransition;
            }
        }
        if (BattleFinished == true)
        {
            if (BlackBG.alpha < 1)
            {
                BlackBG.alpha += Time.deltaTime * BlackBGTransition;
            }
        }
    }

    public void StartTheBattleFunction()
    {
        StartTheBattle = true;
    }
    public void BattleFinishedFunction()
    {
        BattleFinished = true;
    }
}
