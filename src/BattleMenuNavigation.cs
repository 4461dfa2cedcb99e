/*
 * Turns keyboard input into battle menu actions each frame, while the battle menu is open and the
 * team canvas is closed. Update calls four handlers in a fixed order, and each acts only in its
 * own BattleCanvasManager navigation state: base action menu, skill list, target picking, and
 * backing out of target picking. Held keys are throttled by keycodeEnabled, which any move clears
 * and a coroutine restores after waitTime. keycodeWaitWhenChange separately holds back the skill
 * confirm right after a base menu choice. selectedNBMons carries the highlighted targets between
 * frames and is cleared whenever a target is confirmed or the player backs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleMenuNavigation : MonoBehaviour
{
    public static BattleMenuNavigation instances;

    /// <summary>
    /// Source of the back-out sound played by ReturnToChooseSkill.
    /// </summary>
    [SerializeField]private GameObject playThisMusicScene;
    /// <summary>
    /// Its CanvasGroup stops blocking raycasts when the player backs out of target picking.
    /// </summary>
    [SerializeField]private GameObject skillMenuParent;
    [SerializeField]private GameObject skillsBG;
    

    /// <summary>
    /// Default bindings: movement is WASD, confirm is Space or F, and Escape backs out. In the
    /// menus, Right also confirms and Left also backs out.
    /// </summary>
    [SerializeField]private KeyCode inputUp = KeyCode.W;
    [SerializeField] private KeyCode inputDown = KeyCode.S;
    [SerializeField] private KeyCode inputLeft = KeyCode.A;
    [SerializeField] private KeyCode inputRight = KeyCode.D;
    [SerializeField] private KeyCode inputChoose = KeyCode.Space;
    [SerializeField] private KeyCode inputChoose2 = KeyCode.F;
    [SerializeField] private KeyCode inputEscape = KeyCode.Escape;

    /// <summary>
    /// waitTime spaces out repeats of a held key, and waitTimeWhenChange blocks skill confirmation
    /// after a base menu button is pressed. Both delays use WaitForSeconds, which follows
    /// Time.timeScale. At the 2x speed that FastFowardLogic sets, 0.2 becomes 0.1 real seconds.
    /// </summary>
    [SerializeField]private float waitTime = 0.2f;
    [SerializeField]private float waitTimeWhenChange = 0.4f;
    /// <summary>
    /// Cleared by every navigation step and set again by WaitAndEnableInput. While it is false,
    /// Update skips all four handlers.
    /// </summary>
    private bool keycodeEnabled = true;
    /// <summary>
    /// Stays false for waitTimeWhenChange after a base menu confirm. Only the skill list's confirm
    /// branch checks it.
    /// </summary>
    private bool keycodeWaitWhenChange = true;

    /// <summary>
    /// Set by BattleMenuInputSkillCanvas: false when skills spawn or the player goes back, true
    /// when a skill is clicked.
    /// </summary>
    public bool selectingTarget;
    /// <summary>
    /// Set when skills spawn. Target picking and backing out both need it non-null.
    /// </summary>
    public NBMonOnScreen currentNBMon;

    /// <summary>
    /// Empty means no target session has started. SelectSkillTarget seeds it on the first frame,
    /// and every confirm or back-out clears it, so the next skill starts from its default target.
    /// </summary>
    public List<NBMonOnScreen> selectedNBMons;

    /// <summary>
    /// While true, keyboard target picking is skipped. Pressing any arrow key sets it false again.
    /// </summary>
    public bool usingMouse;

    private void OnEnable()
    {
        // A fresh list on each enable drops any targets left from an earlier session.
        instances = this;
        selectedNBMons = new List<NBMonOnScreen>();
    }

    void Update()
    {
        // Nothing is read while the team canvas is open, so keys meant for that canvas don't move
        // the battle menu.
        if(BattleCanvasManager.instances.BattleMenuObject.activeInHierarchy)
        {
            if(PlayerCanvasManager.instances.TeamCanvasParent.activeInHierarchy)
            {
                return;
            }

            // All four handlers run in the same frame and each checks its own state. A state
            // change made by an earlier handler is already visible to the later ones.
            if(BattleCanvasManager.instances.currentNavigationState != BattleCanvasManager.NavigationState.WaitingForAnimation && keycodeEnabled)
            {
                BaseMenuNavigation();

                SkillMenuNavigation();

                SelectSkillTarget();

                ReturnToChooseSkill();
            }
        }
    }
    private void SkillMenuNavigation()
    {
        if(BattleCanvasManager.instances.currentNavigationState == BattleCanvasManager.NavigationState.ChoosingSkill)
        {
            // The selected index lives on BattleCanvasManager, so mouse and keyboard share it.
            int currentIndex = BattleCanvasManager.instances.currentlySelectedSkill;

            int indexLength = BattleMenuInputSkillCanvas.instances.ReturnSkillMenuLength();

            // GetKey is true on every frame a key is held, so the throttle limits a held key to
            // one step per waitTime. With five skills and waitTime 0.2, holding S from index 0
            // reaches index 4 after four steps, about 0.8 seconds.
            if(Input.GetKey(inputUp))
            {
                usingMouse = false;

                bool shouldChange = currentIndex > 0;

                // Runs even at the top edge, so pushing against the edge still throttles input.
                NavigateSkillMenuSetup();

                if(shouldChange)
                {
                    if(BattleCanvasManager.instances.currentlySelectedSkill != 0)
                    {
                        // Plays the outgoing card's unselect animation before the cursor moves.
                        BattleMenuInputSkillCanvas.instances.ReturnSkillMenu(BattleCanvasManager.instances.currentlySelectedSkill).PlayUnselectedFeedback();
                    }
                    currentIndex--;    
                    NavigateSkillMenu(currentIndex);
                }
            }
            else if(Input.GetKey(inputDown))
            {
                usingMouse = false;

                bool shouldChange = currentIndex < indexLength - 1;

                NavigateSkillMenuSetup();

                if(shouldChange)
                {
                    if(BattleCanvasManager.instances.currentlySelectedSkill != indexLength)
                    {
                        BattleMenuInputSkillCanvas.instances.ReturnSkillMenu(BattleCanvasManager.instances.currentlySelectedSkill).PlayUnselectedFeedback();
                    }
                    currentIndex++;
                    NavigateSkillMenu(currentIndex);
                }
            }

            else if(Input.GetKey(inputChoose) || Input.GetKey(inputRight) || Input.GetKey(inputChoose2))
            {
                usingMouse = false;

                NavigateSkillMenuSetup();
                // After a base menu confirm this stays false for waitTimeWhenChange. That stops
                // the same held Space or F that opened the skill list from also picking the
                // highlighted skill.
                if(keycodeWaitWhenChange)
                {
                    Debug.Log(currentIndex);
                    // Confirms by invoking the card's button click, the same path a mouse click
                    // takes, which ends in OnClickSkill for that skill.
                    BattleMenuInputSkillCanvas.instances.ReturnSkillMenu(currentIndex).gameObject.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                }
            }

            else if(Input.GetKey(inputEscape) || Input.GetKey(inputLeft))
            {
                usingMouse = false;

                NavigateSkillMenuSetup();
                // Escape or Left returns to the base menu through BattleCanvasManager.
                BattleCanvasManager.instances.PrepareBattleMenu();
               //navigate back battle main menu.
            }
        }
    }

    /// <summary>
    /// Picks targets for the chosen skill according to its target type. It runs only in
    /// ChoosingMonster, and only once a skill click has started a highlight session. It uses
    /// GetKeyDown, so each press moves exactly once regardless of the held-key throttle.
    /// </summary>
    private void SelectSkillTarget()
    {
        var turnChooseObject = BattleTurnChoose.instances;
        var gameManager = BattleManager.instances;

        if(Input.GetKeyDown(inputUp) || Input.GetKeyDown(inputDown) || Input.GetKeyDown(inputLeft) || Input.GetKeyDown(inputRight))
        {
            usingMouse = false;
        }

        if(usingMouse)
        {
            return;
        }

        if(BattleTurnManager.instances.triggerHighlightSession
                && currentNBMon != null
                    && BattleCanvasManager.instances.currentNavigationState == BattleCanvasManager.NavigationState.ChoosingMonster)
        {
            var currentChoosedSkill = BattleTurnManager.instances.TurnPlayer1.selectedSkill;

            // All needs no navigation: every on-screen monster is queued, and team 1's highlight
            // is re-shown each frame until confirm.
            if(currentChoosedSkill.targetType == SkillsDataBase.TargetType.All)
            {
                if(selectedNBMons.Count == 0){
                    selectedNBMons.AddRange(gameManager.allMonsterOnScreens);
                }
                turnChooseObject.ShowAllHighlight(gameManager.allMonsterTeam1[0], true);

                if(Input.GetKeyDown(inputChoose) || Input.GetKeyDown(inputChoose2))
                {
                    // Passes the first queued monster and the label Team 1 to SelectAllMonster,
                    // then empties the queue for the next session.
                    turnChooseObject.SelectAllMonster(selectedNBMons[0],"Team 1");
                    gameManager.ThisMusic.PlayThisSFX("Button 2");
                    selectedNBMons.Clear();
                }
            }
            else if(currentChoosedSkill.targetType == SkillsDataBase.TargetType.AllEnemy)
            {
                // AllEnemy starts on the enemy team, meaning the Team 2 list, and any arrow key
                // swaps the whole highlight to the other team.
                if(selectedNBMons.Count == 0){
                    selectedNBMons.AddRange(gameManager.allMonsterTeam2);
                    turnChooseObject.ShowAllEnemyHighlight(selectedNBMons[0], true);
                }

                // Up/Left and Down/Right behave the same: either one swaps the highlighted group
                // to the other team. For example, with team 2 highlighted, pressing D hides it and
                // highlights team 1.
                if(Input.GetKeyDown(inputUp) || Input.GetKeyDown(inputLeft))
                {
                    if(selectedNBMons.Count != 0)
                    {
                        turnChooseObject.ShowAllEnemyHighlight(selectedNBMons[0], false);
                        if(selectedNBMons[0].team == "Team 1")
                        {
                            selectedNBMons.Clear();
                            selectedNBMons.AddRange(gameManager.allMonsterTeam2);
                            turnChooseObject.ShowAllEnemyHighlight(selectedNBMons[0], true);
                        }
                        else
                        {
                            selectedNBMons.Clear();
                            selectedNBMons.AddRange(gameManager.allMonsterTeam1);
                            turnChooseObject.ShowAllEnemyHighlight(selectedNBMons[0], true);
                        }
                    }
                    gameManager.ThisMusic.PlayThisSFX("Button 1");
                }
                else if(Input.GetKeyDown(inputDown) || Input.GetKeyDown(inputRight))
                {
                    if(selectedNBMons.Count != 0)
                    {
                        turnChooseObject.ShowAllEnemyHighlight(selectedNBMons[0], false);
                        if(selectedNBMons[0].team == "Team 1")
                        {
                            selectedNBMons.Clear();
                            selectedNBMons.AddRange(gameManager.allMonsterTeam2);
                            turnChooseObject.ShowAllEnemyHighlight(selectedNBMons[0], true);
                        }
                        else
                        {
                            selectedNBMons.Clear();
                            selectedNBMons.AddRange(gameManager.allMonsterTeam1);
                            turnChooseObject.ShowAllEnemyHighlight(selectedNBMons[0], true);
                        }
                    }
                    gameManager.ThisMusic.PlayThisSFX("Button 1");
                }
                else if(Input.GetKeyDown(inputChoose) || Input.GetKeyDown(inputChoose2))
                {
                    // Confirm passes the first monster of whichever team is highlighted to
                    // SelectAllEnemy.
                    turnChooseObject.SelectAllEnemy(selectedNBMons[0], "Team 1");
                    selectedNBMons.Clear();
                }
            }
            else if(currentChoosedSkill.targetType == SkillsDataBase.TargetType.SelectedOne)
            {
                // SelectedOne starts on the first enemy. The first press only sets up the
                // highlight, so it can never confirm in the same frame.
                if(selectedNBMons.Count == 0){
                    selectedNBMons.Add(gameManager.allMonsterTeam2[0]);
                    turnChooseObject.ShowOneHighlight(selectedNBMons[0], true);
                    gameManager.ThisMusic.PlayThisSFX("Button 1");
                }
                else
                {
                    // Up and Down jump to the other team. Slot 0 maps to the other team's slot 0.
                    // Any other slot maps to the other team's slot 1 if that team has exactly two
                    // members, else to its slot 0. For example, team 1 slot 1 facing a one-member
                    // team 2 lands on team 2 slot 0.
                    if(Input.GetKeyDown(inputUp) || Input.GetKeyDown(inputDown))
                    {
                        turnChooseObject.ShowOneHighlight(selectedNBMons[0], false);
                        if(selectedNBMons[0].team == "Team 1"){
                            if(gameManager.allMonsterTeam1.IndexOf(selectedNBMons[0]) == 0)
                            {
                                selectedNBMons.Clear();
                                selectedNBMons.Add(gameManager.allMonsterTeam2[0]);
                                turnChooseObject.ShowOneHighlight(selectedNBMons[0], true);
                            }
                            else
                            {
                                selectedNBMons.Clear();
                                // Only a team of exactly two offers slot 1, so each side is
                                // handled as one or two monsters.
                                if(gameManager.allMonsterTeam2.Count == 2)
                                {
                                    selectedNBMons.Add(gameManager.allMonsterTeam2[1]);
                                    turnChooseObject.ShowOneHighlight(selectedNBMons[0], true);
                                }
                                else
                                {
                                    selectedNBMons.Add(gameManager.allMonsterTeam2[0]);
                                    turnChooseObject.ShowOneHighlight(selectedNBMons[0], true);
                                }
                            }
                        }
                        else
                        {
                            if(gameManager.allMonsterTeam2.IndexOf(selectedNBMons[0]) == 0)
                            {
                                selectedNBMons.Clear();
                                selectedNBMons.Add(gameManager.allMonsterTeam1[0]);
                                turnChooseObject.ShowOneHighlight(selectedNBMons[0], true);
                            }
                            else
                            {
                                selectedNBMons.Clear();
                                if(gameManager.allMonsterTeam1.Count == 2)
                                {
                                    selectedNBMons.Add(gameManager.allMonsterTeam1[1]);
                                    turnChooseObject.ShowOneHighlight(selectedNBMons[0], true);
                                }
                                else
                                {
                                    selectedNBMons.Add(gameManager.allMonsterTeam1[0]);
                                    turnChooseObject.ShowOneHighlight(selectedNBMons[0], true);
                                }
                            }
                        }
                        gameManager.ThisMusic.PlayThisSFX("Button 1");
                    }
                    else if(Input.GetKeyDown(inputLeft) || Input.GetKeyDown(inputRight))
                    {
                        // Left and Right stay on the same team and toggle between slot 0 and slot
                        // 1.
                        turnChooseObject.ShowOneHighlight(selectedNBMons[0], false);
                        if(selectedNBMons[0].team == "Team 1"){
                            if(gameManager.allMonsterTeam1.IndexOf(selectedNBMons[0]) == 1)
                            {
                                selectedNBMons.Clear();
                                selectedNBMons.Add(gameManager.allMonsterTeam1[0]);
                                turnChooseObject.ShowOneHighlight(selectedNBMons[0], true);
                            }
                            else
                            {
                                if(gameManager.allMonsterTeam1.Count == 2)
                                {
                                    selectedNBMons.Clear();
                                    selectedNBMons.Add(gameManager.allMonsterTeam1[1]);
                                    turnChooseObject.ShowOneHighlight(selectedNBMons[0], true);
                                }
                                else
                                {
                                    // On a one-member team the selection is kept, and the
                                    // highlight hidden above is shown again on the same monster.
                                    turnChooseObject.ShowOneHighlight(selectedNBMons[0], true);
                                }
                            }
                        }
                        else
                        {
                            if(gameManager.allMonsterTeam2.IndexOf(selectedNBMons[0]) == 1)
                            {
                                selectedNBMons.Clear();
                                selectedNBMons.Add(gameManager.allMonsterTeam2[0]);
                                turnChooseObject.ShowOneHighlight(selectedNBMons[0], true);
                            }
                            else
                            {
                                if(gameManager.allMonsterTeam2.Count == 2)
                                {
                                    selectedNBMons.Clear();
                                    selectedNBMons.Add(gameManager.allMonsterTeam2[1]);
                                    turnChooseObject.ShowOneHighlight(selectedNBMons[0], true);
                                }
                                else
                                {
                                    turnChooseObject.ShowOneHighlight(selectedNBMons[0], true);
                                }
                            }
                        }
                        gameManager.ThisMusic.PlayThisSFX("Button 1");
                    }
                    else if(( Input.GetKeyDown(inputChoose) && selectedNBMons.Count == 1) ||  (Input.GetKeyDown(inputChoose2) && selectedNBMons.Count == 1))
                    {
                        // Records the single target through SelectOneMonster and empties the
                        // queue. The Button 2 sound marks a confirm, while Button 1 marks a move.
                        turnChooseObject.SelectOneMonster(selectedNBMons[0],"Team 1");
                        selectedNBMons.Clear();
                        gameManager.ThisMusic.PlayThisSFX("Button 2");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Escape during target picking backs out to the menu. It resets the navigation state and skill
    /// canvas, plays a sound, and restores the selector and skill panels and their raycast
    /// blocking. It also clears the queue so the next session seeds afresh.
    /// </summary>
    private void ReturnToChooseSkill()
    {
        var currentCanvasManager = BattleCanvasManager.instances;

        if(BattleTurnManager.instances.triggerHighlightSession
                && currentNBMon != null
                    && BattleCanvasManager.instances.currentNavigationState == BattleCanvasManager.NavigationState.ChoosingMonster
                        && Input.GetKeyDown(inputEscape))
        {
            usingMouse = false;
            currentCanvasManager.currentNavigationState = BattleCanvasManager.NavigationState.ChoosingSkill;
            BattleMenuInputSkillCanvas.instances.GoBackSelectSkill();
            playThisMusicScene.GetComponent<PlayThisMusic>().PlayThisSFX("Button 3");
            currentCanvasManager.HideShowSelector(true);
            currentCanvasManager.HideShowSkill(false);
            // Stops the hidden skill panel from catching mouse clicks.
            skillMenuParent.GetComponent<CanvasGroup>().blocksRaycasts = false;
            skillsBG.SetActive(false);
            // Calls ShowAllHighlight with false, the counterpart of the call that shows the All
            // highlight.
            BattleTurnChoose.instances.ShowAllHighlight(BattleManager.instances.allMonsterTeam1[0],false);
            selectedNBMons.Clear();
        }
    }

    private void NavigateSkillMenu(int playSkillindex)
    {
        // Skips when the index is unchanged, so the selected animation isn't replayed.
        if(BattleCanvasManager.instances.currentlySelectedSkill != playSkillindex)
        {
            BattleCanvasManager.instances.currentlySelectedSkill = playSkillindex;
            BattleMenuInputSkillCanvas.instances.ReturnSkillMenu(playSkillindex).PlaySelectedFeedback();
        }
    }

    private void NavigateSkillMenuSetup()
    {
        // Locks keyboard navigation until WaitAndEnableInput runs after waitTime.
        keycodeEnabled = false;
        StartCoroutine(WaitAndEnableInput(waitTime));
    }

    private void BaseMenuNavigation()
    {
        if(BattleCanvasManager.instances.currentNavigationState == BattleCanvasManager.NavigationState.BaseMenu)
        {
            // The menu position is the integer value of the SelectorInputType enum.
            int currentIndex = (int)BattleCanvasManager.instances.currentSelectedMenu;

            // The highest valid position is the enum count minus one. With six values the cursor
            // runs from 1 to 5, since Up stops at 1 and NavigateBaseMenu never assigns 0.
            int indexLength = System.Enum.GetValues(typeof(BattleCanvasManager.SelectorInputType)).Length - 1;

            if(Input.GetKey(inputUp))
            {
                bool shouldChange = currentIndex > 1;
 
                NavigateBaseMenuSetup(shouldChange);

                if(shouldChange)
                {
                    currentIndex--;    
                    NavigateBaseMenu(currentIndex);
                }
            }
            else if(Input.GetKey(inputDown))
            {
                bool shouldChange = currentIndex < indexLength;

                NavigateBaseMenuSetup(shouldChange);

                if(shouldChange)
                {
                    currentIndex++;
                    NavigateBaseMenu(currentIndex);
                }
            }
            else if(Input.GetKey(inputChoose) || (Input.GetKey(inputRight) && keycodeEnabled) || Input.GetKey(inputChoose2))
            {
                // Fires the current entry's button, then starts WaitAndAllowBaseInput so the skill
                // list can't confirm during waitTimeWhenChange.
                bool shouldChange = currentIndex <= indexLength;

                NavigateBaseMenuSetup(shouldChange);

                if(shouldChange)
                {
                    BattleCanvasManager.instances.ReturnCurrentMenuButton().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    StartCoroutine(WaitAndAllowBaseInput(waitTimeWhenChange));
                }
            }
        }
    }

    private void NavigateBaseMenu(int currentIndex)
    {
        // Position 0 is never assigned as a selection here.
        if(currentIndex != 0)
        {
            BattleCanvasManager.instances.currentSelectedMenu = (BattleCanvasManager.SelectorInputType)currentIndex;
            BattleCanvasManager.instances.ReturnCurrentMenuButton().GetComponent<BattleMenuSelectorData>().PlaySelectedFeedback();
        }
    }

    private void NavigateBaseMenuSetup(bool playUnselect)
    {
        keycodeEnabled = false;
        // No unselect animation plays when nothing is selected, or when the cursor sits at an edge
        // and won't move.
        if(BattleCanvasManager.instances.currentSelectedMenu != BattleCanvasManager.SelectorInputType.None && playUnselect)
        {
            BattleCanvasManager.instances.ReturnCurrentMenuButton().GetComponent<BattleMenuSelectorData>().PlayUnselectedFeedback();
        }
        StartCoroutine(WaitAndEnableInput(waitTime));
    }

    /// <summary>
    /// Each navigation step starts its own coroutine, and the first one to finish re-enables input.
    /// </summary>
    IEnumerator WaitAndEnableInput(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        keycodeEnabled = true;
    }

    /// <summary>
    /// Holds the skill confirm off for the given time, then releases it.
    /// </summary>
    IEnumerator WaitAndAllowBaseInput(float waitTime)
    {
        keycodeWaitWhenChange = false;
        yield return new WaitForSeconds(waitTime);
        keycodeWaitWhenChange = true;
    }

    private void ChoosingTarget()
    {
        if(BattleCanvasManager.instances.currentNavigationState == BattleCanvasManager.NavigationState.ChoosingMonster)
        {
        }
    }

    /// <summary>
    /// Unlocks keyboard navigation at once instead of waiting for the coroutine.
    /// </summary>
    public void Reset()
    {
        this.keycodeEnabled = true;
    }
}
