/*
 * Fades a canvas group in while the last item ability on the player's UltimateCharacterLocomotion
 * is active, and out otherwise. Alpha moves by AppearDisappearRate each fixed step and is clamped
 * to 0–1. For example, a rate of 0.1 takes about ten fixed steps, roughly 0.2 s at a 0.02 s fixed
 * step, to fade fully in or out.
 */
using UnityEngine;

using Opsive.UltimateCharacterController.Character;

public class CustomAimScript : MonoBehaviour
{
    public GameObject PlayerGameObject;
    public CanvasGroup ThisCanvasGroup;

    public float AppearDisappearRate;

    void FixedUpdate()
    {
        if(PlayerGameObject.GetComponent<UltimateCharacterLocomotion>().ItemAbilities
            [PlayerGameObject.GetComponent<UltimateCharacterLocomotion>().ItemAbilities.Length - 1].IsActive == true)
        {
            if(ThisCanvasGroup.alpha != 1)
            {
                ThisCanvasGroup.alpha += AppearDisappearRate;
            }

            if(ThisCanvasGroup.alpha > 1)
            {
                ThisCanvasGroup.alpha = 1;
            }
        }

        if (PlayerGameObject.GetComponent<UltimateCharacterLocomotion>().ItemAbilities
    [PlayerGameObject.GetComponent<UltimateCharacterLocomotion>().ItemAbilities.Length - 1].IsActive == false)
        {
            if (ThisCanvasGroup.alpha!= 0)
            {
                ThisCanvasGroup.alpha -= AppearDisappearRate;
            }

            if (ThisCanvasGroup.alpha < 0)
            {
                ThisCanvasGroup.alpha = 0;
            }
        }
    }
}
