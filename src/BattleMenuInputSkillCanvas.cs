/*
 * Builds and drives the skill list for the monster whose turn it is. SpawnMonsterSkill fills the
 * container with one card per skill. Clicking a card runs OnClickSkill, which stores the skill on
 * the player's turn and switches the menu to target selection. GoBackSelectSkill undoes that for
 * the monster at the front of allMonsterOrder. BattleMenuNavigation reads the cards by index
 * through ReturnSkillMenu and ReturnSkillMenuLength, so those indices follow the order in which
 * screenSkillList was built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class BattleMenuInputSkillCanvas : MonoBehaviour
{
    public static BattleMenuInputSkillCanvas instances;
    public GameObject skillParent;

    public GameObject skillContainer;
    public GameObject skillCardPrefab;

    public GameObject returnToBattleMenuContainer;
    [FormerlySerializedAs("rechooseSckillContainer")] public GameObject rechooseSkillContainer;
    /// <summary>
    /// Holds the current cards in skill order. It is rebuilt on each SpawnMonsterSkill and used for
    /// keyboard indexing.
    /// </summary>
    public List<GameObject> screenSkillList;

    public bool highlightMonster;

    public GameObject askChooseNBmon;

    public GameObject askGoBackPrevMonster;

    public Text monsterName;

    private void OnEnable()
    {
        instances = this;
    }


    /// <summary>
    /// Called when a monster's turn starts. It drops any target session, shows the cards and action
    /// buttons, and tells ItemBattleManager whose turn it is. It then rebuilds the skill cards and
    /// highlights the acting monster.
    /// </summary>
    public void SpawnMonsterSkill(NBMonOnScreen nBMonOnScreen)
    {
        BattleMenuNavigation.instances.selectingTarget = false;
        BattleMenuNavigation.instances.currentNBMon = nBMonOnScreen;
        askChooseNBmon.SetActive(false);
        ToggelSkillCanvas(false);
        AllBattleButtonsScript.instance.EnableAllButtons();
        ItemBattleManager.instance.CurrentNBMonTurn = nBMonOnScreen;

        // The list is cleared before the old cards are destroyed. Destroy only takes effect at the
        // end of the frame, so screenSkillList, not the container, is what holds exactly the new
        // cards for index lookups.
        screenSkillList.Clear();
        DeleteAllSkill();
        foreach (var skillName in nBMonOnScreen.monsterBridge.ThisMonsterData().skillList)
        {
            var newSkillCard = Instantiate(skillCardPrefab, this.gameObject.transform);
            newSkillCard.transform.SetParent(skillContainer.transform);
            // SetParent keeps world position by default, which can change the local scale, so the
            // card is reset to unit scale under the container.
            newSkillCard.transform.localScale = new Vector3(1,1,1);


            OnScreenSkill currentCardData = newSkillCard.GetComponent<OnScreenSkill>();
            currentCardData.skillInfo = BattleManager.instances.skillDatabase.FindSkill(skillName);
            currentCardData.owner = nBMonOnScreen.monsterBridge;
            // The foreach variable is captured per iteration, so each card's listener passes its
            // own name. For example, the second card calls OnClickSkill with the second entry of
            // skillList.
            currentCardData.pressButton.onClick.AddListener(delegate {OnClickSkill(skillName);});
            currentCardData.UpdateUI(nBMonOnScreen);

            screenSkillList.Add(newSkillCard);

        }

        // With a nickname of Pip this reads "It's Pip's turn now! What will Pip do?".
        monsterName.text = "It's " + nBMonOnScreen.monsterBridge.ThisMonsterData().nickName + "'s turn now! What will "+ nBMonOnScreen.monsterBridge.ThisMonsterData().nickName + " do?";

        // Turns the acting monster's highlight on only if it has one and it is currently off.
        if(nBMonOnScreen.currentTurnHighlightObject != null && !nBMonOnScreen.currentTurnHighlightObject.activeInHierarchy)
        {
            nBMonOnScreen.currentTurnHighlightObject.SetActive(true);
        }
    }

    public void OnClickSkill(string skillName)
    {
        // selectingTarget and triggerHighlightSession together put BattleMenuNavigation into
        // target picking. The skill is looked up again by name in the skill database.
        BattleMenuNavigation.instances.selectingTarget = true;
        BattleTurnManager.instances.TurnPlayer1.selectedSkill = BattleManager.instances.skillDatabase.FindSkill(skillName);
        BattleTurnManager.instances.triggerHighlightSession = true;
        askChooseNBmon.SetActive(true);
        // Passing true deactivates every card, so the list is hidden while a target is picked.
        ToggelSkillCanvas(true);
        monsterName.text = "Select the target!";
        TooltipCanvasManager.instances.HideCanvas();
        ItemBattleManager.instance.ItemBattleInventoryCanvas.SetActive(false);
        AllBattleButtonsScript.instance.DisableAllButtons();
        BattleCanvasManager.instances.SkillMenuObjectBG.SetActive(false);

        BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.choosingCutscenes,false);
    }

    public void GoBackSelectSkill()
    {
        BattleCanvasManager.instances.currentNavigationState = BattleCanvasManager.NavigationState.BaseMenu;
        BattleMenuNavigation.instances.selectingTarget = false;
        ToggelSkillCanvas(false);
        askChooseNBmon.SetActive(false);
        BattleTurnManager.instances.triggerHighlightSession = false;
        // Treats the first entry of allMonsterOrder as the acting monster, so that list must be
        // non-empty with the current actor first.
        monsterName.text = "Changes your mind? It's " + BattleManager.instances.allMonsterOrder[0].monsterBridge.ThisMonsterData().nickName + "'s turn now!";
        var currentMon = BattleManager.instances.allMonsterOrder[0];

        if(currentMon.currentTurnHighlightObject != null && !currentMon.currentTurnHighlightObject.activeInHierarchy)
        {
            currentMon.currentTurnHighlightObject.SetActive(true);
        }

        AllBattleButtonsScript.instance.EnableAllButtons();
        
        BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.idleCutscenes,false);
    }

    /// <summary>
    /// The flag is inverted: true hides all cards and false shows them.
    /// </summary>
    public void ToggelSkillCanvas(bool value)
    {
        for(int i = skillContainer.transform.childCount - 1; i >= 0; i--)
        {
            skillContainer.transform.GetChild(i).gameObject.SetActive(!value);
        }
    }

    public void CheckCanGoBackFirstMonster(int currentLoop)
    {
        askGoBackPrevMonster.SetActive(false);
    }

    public void DeleteAllSkill()
    {
        // Iterates from the last child down so the remaining indices stay valid while children are
        // removed.
        for(int i = skillContainer.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(skillContainer.transform.GetChild(i).gameObject);
        }
    }

    public OnScreenSkill ReturnSkillMenu(int index)
    {
        // Throws ArgumentOutOfRangeException when index is outside 0 to Count minus 1.
        return screenSkillList[index].GetComponent<OnScreenSkill>();
    }

    public int ReturnSkillMenuLength()
    {
        return screenSkillList.Count;
    }

    public void ChoosingTargetMode(bool mode)
    {
        if(mode)
        {
            askGoBackPrevMonster.SetActive(mode);
        }
        else
        {
            askGoBackPrevMonster.SetActive(false);
        }
    }
}
