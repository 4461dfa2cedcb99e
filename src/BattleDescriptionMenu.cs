/*
 * Holds a reference to the askChooseNBmon object, reachable through a static field set to
 * whichever instance was enabled last.
 */
using Opsive.UltimateCharacterController.Demo.UI;
using Opsive.UltimateCharacterController.Game;
using UnityEngine;

public class BattleDescriptionMenu : MonoBehaviour
{
    public static BattleDescriptionMenu instances;
    public GameObject askChooseNBmon;

    private void OnEnable()
    {
        instances = this;
    }

}
