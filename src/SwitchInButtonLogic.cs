/*
 * Swap-in button handler: disables every swap-in button, then asks the switch canvas to bring in
 * the monster at this card's team index.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SwitchInButtonLogic : MonoBehaviour
{
    public CPMonsterTeamBridge monsterTeamBridge;
    public bool AlreadySwitched;

    public void SwapIn()
    {
        TeamCanvasManager.instances.DisableSwapInButtons();
        BattleMenuInputSwitchCanvas.instances.OnClickSwitch(monsterTeamBridge.indexLocationCanvas);
    }
}
