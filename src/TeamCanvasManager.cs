/*
 * Displays the player's team from MockReferenceManager's team list. Each member fills one bridge
 * slot, and the member at currentlySelected gets its description, mesh or sprite, elements,
 * skills, stats and passives shown. In SwitchMonsterIn mode, the switch-in buttons are enabled
 * only for living, switchable members. Refresh runs every step on each enable, on Start and on
 * each selection, so the panel always shows the current list.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TeamCanvasManager : MonoBehaviour
{
    public enum CanvasStatus
    {
        None,
        Normal,
        SwitchMonsterIn
    }
    /// <summary>
    /// Set on enable and cleared on disable, so other code sees null while the canvas is hidden.
    /// </summary>
    public static TeamCanvasManager instances;
    /// <summary>
    /// Index into the team list. If it is at or past the list's count, no description, skills or
    /// stats are drawn, though the old mesh is still destroyed.
    /// </summary>
    public int currentlySelected;
    /// <summary>
    /// Must hold at least as many bridges as there are team members, or RefreshTeamListData indexes
    /// past its end.
    /// </summary>
    public List<CPMonsterTeamBridge> allMonsterTeamBridge;
    public CanvasStatus canvasStatus;
    public bool SpawnNBmonMesh;
    public Image NBMonImage;
    public List<Button> SwapInButtons;
    
    [SerializeField][Header("Text Mesh Pro Components")] private TextMeshProUGUI NBMonDescriptionText;

    [SerializeField][Header("Monster and Skill Database")] GameObject MonsterDatabase;
    [SerializeField] GameObject skillDatabase;

    [SerializeField] [Header("Skill Card Components")]
    List<GameObject> NBMonSkillCards;

    [Header("Stats Components")]
    public GameObject StatsPanel;
    public TextMeshProUGUI OverallStatsText;
    public TextMeshProUGUI PotentialStatsText;
    public TextMeshProUGUI EffortValueText;

    [Header("NBMon's Passives")]
    public TextMeshProUGUI PassiveText;

    
    [Header("NBMon Element Components")]
    public SkillToolTip SkillToolTip;
    public Image Element_1;
    public Image Element_2;

    [Header("NBMon Mesh Components")]
    public Transform NBMonMeshPosition;
    public GameObject NBMonMeshParentGameObject;
    public GameObject ThatNBMonMesh;

    void OnEnable()
    {
        instances = this;
        // Because Start also refreshes, the first time the object is shown it refreshes twice.
        Refresh();
    }

    void OnDisable()
    {
        instances = null;
    }
    void Start()
    {
        Refresh();
    }

    void Update()
    {
        // Escape closes the canvas only while it is active and player one's died count is zero.
        if (Input.GetKeyDown(KeyCode.Escape) && gameObject.activeInHierarchy && ActionLogic.instances.PlayerOneMonsterDiedCount == 0)
        {
            CloseCanvasParentLogic();
        }
    }
    public void DisableSwapInButtons()
    {
        foreach (var button in SwapInButtons)
        {
            button.interactable = false;
        }
    }

    public void EnableSwapInButtons()
    {
        foreach (var button in SwapInButtons)
        {
            button.interactable = true;
        }
    }

    /// <summary>
    /// Order matters: bridge data must be filled before OnStartPrepareCanvas reads haveContent.
    /// Swap-in buttons are re-enabled last.
    /// </summary>
    public void Refresh()
    {
        RefreshTeamListData();
        OnStartPrepareCanvas();
        UpdateTeamCanvasUINBMonDescription();
        EnableSwapInButtons();
    }
    public void RefreshTeamListData()
    {
        // Clearing haveContent first hides slots left over from a larger team. With 3 members and
        // 6 bridges, bridges 3 to 5 stay false and RefreshCanvasGroup fades them to alpha 0.
        ResetTeamBridgeData();

        int startNo = 0;
        foreach (NBMonDataSave item in MockReferenceManager.instances.thisPlayerTeam.teamList)
        {
            var targetBridge = allMonsterTeamBridge[startNo];
            targetBridge.onScreenMonsterLabel.UpdateMonsterStatsCanvasBasedOnData(item);
            targetBridge.onScreenStatusEffect.UpdateStatusConditionCanvasBasedOnData(item);
            targetBridge.indexLocationCanvas = startNo;
            targetBridge.monsterId = item.monsterId;
            targetBridge.uniqueId = item.uniqueId;
            targetBridge.haveContent = true;
            targetBridge.ThisMonsterData = item;
            startNo++;
        }
        RefreshCanvasGroup();
    }
    /// <summary>
    /// Selecting a member redraws the whole canvas, not just the description.
    /// </summary>
    public void SelectNBMonButton(int SelectedNBMon)
    {
        currentlySelected = SelectedNBMon;

        Refresh();
        
    }

    public void UpdateTeamCanvasUINBMonDescription()
    {

        // The previous mesh is destroyed on every call, so at most one spawned mesh exists.
        if (ThatNBMonMesh != null)
        {
            // Destroy the gameobject first if there is NBMon Mesh displayed
            Destroy(ThatNBMonMesh);
        }

        for (int i = 0; i < MockReferenceManager.instances.thisPlayerTeam.teamList.Count; i++)
        {
            if (i == currentlySelected)
            {
                foreach (NBMonDatabase.MonsterInfo monster in MonsterDatabase.GetComponent<NBMonDatabase>().monsters)
                {
                    // Team members are matched to database entries by monsterId against
                    // monsterName. If none matches, the description and element icons keep their
                    // previous values.
                    if (MockReferenceManager.instances.thisPlayerTeam.teamList[i].monsterId == monster.monsterName)
                    {
                        NBMonDescriptionText.text = monster.monsterDescription;

                        if (SpawnNBmonMesh)
                        {

                            ThatNBMonMesh = Instantiate(monster.monsterMesh, NBMonMeshPosition.position, NBMonMeshPosition.rotation);
                            ThatNBMonMesh.transform.SetParent(NBMonMeshParentGameObject.transform);
                            // The fixed rotation is applied after parenting, overriding the spawn
                            // point's rotation.
                            ThatNBMonMesh.transform.rotation = Quaternion.Euler(5f, 210f, 0f);

                            ThatNBMonMesh.transform.localScale = new Vector3(1, 1, 1);
                            ThatNBMonMesh.layer = 19;

                            // Unity does not pass a layer down to children, so it is set on every
                            // transform. GetComponentsInChildren includes the root too.
                            var AllChildrenobjects = ThatNBMonMesh.GetComponentsInChildren<Transform>();
                            foreach (var item in AllChildrenobjects)
                            {
                                item.gameObject.layer = 19;
                            }
                        }

                        else
                        {
                            NBMonImage.sprite = monster.monsterSprite;
                        }

                        // Reads elements at indices 0 and 1, so every database entry needs at
                        // least two elements.
                        Element_1.sprite = GetElementalImage(monster, 0);
                        Element_2.sprite = GetElementalImage(monster, 1);
                    }

                    
                }


                // These run for the selected index even when no database monster matched.
                UpdateTeamCanvasUINBMonSkillDescription(i);
                UpdateStatsUI(i);
                UpdatePassiveText(i);
            }
        }
    }

    private void UpdatePassiveText(int SelectedNBMon)
    {
        // One passive per line, with a trailing newline after the last one.
        PassiveText.text = string.Empty;
        foreach (var item in MockReferenceManager.instances.thisPlayerTeam.teamList[SelectedNBMon].passiveList)
        {
            PassiveText.text = PassiveText.text + item + "\n";
        }
 
    }
    /// <summary>
    /// Maps an element to its tooltip sprite; any value not listed falls back to the Null sprite.
    /// </summary>
    private Sprite GetElementalImage(NBMonDatabase.MonsterInfo monsterInfo, int SelectedElement)
    {
        #region Elemental  Check And Image Switching 

        if (monsterInfo.elements[SelectedElement] == ElementDatabase.Elements.Normal)
        {
            return SkillToolTip.Normal;
        }

        else if (monsterInfo.elements[SelectedElement] == ElementDatabase.Elements.Water)
        {
            return SkillToolTip.Water;
        }

        else if (monsterInfo.elements[SelectedElement] == ElementDatabase.Elements.Fire)
        {
            return SkillToolTip.Fire;
        }

        else if (monsterInfo.elements[SelectedElement] == ElementDatabase.Elements.Nature)
        {
            return SkillToolTip.Nature;
        }

        else if (monsterInfo.elements[SelectedElement] == ElementDatabase.Elements.Brawler)
        {
            return SkillToolTip.Brawler;
        }
        else if (monsterInfo.elements[SelectedElement] == ElementDatabase.Elements.Wind)
        {
            return SkillToolTip.Wind;
        }
        else if (monsterInfo.elements[SelectedElement] == ElementDatabase.Elements.Electric)
        {
            return SkillToolTip.Electric;
        }
        else if (monsterInfo.elements[SelectedElement] == ElementDatabase.Elements.Toxic)
        {
            return SkillToolTip.Toxic;
        }
        else if (monsterInfo.elements[SelectedElement] == ElementDatabase.Elements.Psychic)
        {
            return SkillToolTip.Psychic;
        }
        else if (monsterInfo.elements[SelectedElement] == ElementDatabase.Elements.Reptile)
        {
            return SkillToolTip.Reptile;
        }
        else if (monsterInfo.elements[SelectedElement] == ElementDatabase.Elements.Magic)
        {
            return SkillToolTip.Magic;
        }
        else if (monsterInfo.elements[SelectedElement] == ElementDatabase.Elements.Earth)
        {
            return SkillToolTip.Earth;
        }
        else if (monsterInfo.elements[SelectedElement] == ElementDatabase.Elements.Crystal)
        {
            return SkillToolTip.Crystal;
        }
        else if (monsterInfo.elements[SelectedElement] == ElementDatabase.Elements.Null)
        {
            return SkillToolTip.Null;
        }

        else if (monsterInfo.elements[SelectedElement] == ElementDatabase.Elements.Spirit)
        {
            return SkillToolTip.Spirit;
        }

        else
        {
            return SkillToolTip.Null;
        }
        #endregion
    }

    /// <summary>
    /// Writes three columns, each of seven lines in the order HP, energy, speed, attack, special
    /// attack, defense, special defense. Any labels beside them must follow the same order.
    /// </summary>
    public void UpdateStatsUI(int SelectedNBMon)
    {
        NBMonDataSave selected = MockReferenceManager.instances.thisPlayerTeam.teamList[SelectedNBMon];
        int hp = selected.maxHp;
        int energy = selected.maxEnergy;
        int speed = selected.speed;
        int attack = selected.attack;
        int specialAttack = selected.specialAttack;
        int defense = selected.defense;
        int specialDefense = selected.specialDefense;

        int hpPotential = selected.maxHpPotential;
        int energyPotential = selected.maxEnergyPotential;
        int speedPotential = selected.speedPotential;
        int attackPotential = selected.attackPotential;
        int specialAttackPotential = selected.specialAttackPotential;
        int defensePotential = selected.defensePotential;
        int specialDefensePotential = selected.specialDefensePotential;

        int hpEffort = selected.maxHpEffort;
        int energyEffort = selected.maxEnergyEffort;
        int speedEffort = selected.speedEffort;
        int attackEffort = selected.attackEffort;
        int specialAttackEffort = selected.specialAttackEffort;
        int defenseEffort = selected.defenseEffort;
        int specialDefenseEffort = selected.specialDefenseEffort;

        OverallStatsText.text = hp.ToString() + "\n" +
                                energy.ToString() + "\n" +
                                speed.ToString() + "\n" +
                                attack.ToString() + "\n" +
                                specialAttack.ToString() + "\n" +
                                defense.ToString() + "\n" +
                                specialDefense.ToString();

        PotentialStatsText.text = hpPotential.ToString() + "\n" +
                                  energyPotential.ToString() + "\n" +
                                  speedPotential.ToString() + "\n" +
                                  attackPotential.ToString() + "\n" +
                                  specialAttackPotential.ToString() + "\n" +
                                  defensePotential.ToString() + "\n" +
                                  specialDefensePotential.ToString();

        EffortValueText.text = hpEffort.ToString() + "\n" +
                               energyEffort.ToString() + "\n" +
                               speedEffort.ToString() + "\n" +
                               attackEffort.ToString() + "\n" +
                               specialAttackEffort.ToString() + "\n" +
                               defenseEffort.ToString() + "\n" +
                               specialDefenseEffort.ToString();


    }
    public void UpdateTeamCanvasUINBMonSkillDescription(int SelectedNBMon)
    {
        // Every card is hidden first. Card i shows skill i, so there must be at least as many
        // cards as skills, and a skill name missing from the database leaves its card hidden.
        foreach (GameObject item in NBMonSkillCards)
        {
            item.gameObject.SetActive(false);
        }

        for (int i = 0; i < MockReferenceManager.instances.thisPlayerTeam.teamList[SelectedNBMon].skillList.Count; i++)
        {
            foreach (SkillsDataBase.SkillInfo skill in skillDatabase.GetComponent<SkillsDataBase>().skillInfos)
            {
                if (MockReferenceManager.instances.thisPlayerTeam.teamList[SelectedNBMon].skillList[i] == skill.skillName)
                {
                    NBMonSkillCards[i].gameObject.SetActive(true);
                    // The card's skillInfo comes from BattleManager's database, while its
                    // displayed text comes from this canvas's skill database entry.
                    NBMonSkillCards[i].GetComponent<OnScreenSkill>().skillInfo = BattleManager.instances.skillDatabase.FindSkill(skill.skillName);
                    NBMonSkillCards[i].GetComponent<OnScreenSkill>().UpdateUIInformationOnly(skill);
                }
            }
        }
    }
    /// <summary>
    /// Filled slots are shown at full alpha and empty ones are faded out.
    /// </summary>
    private void RefreshCanvasGroup()
    {
        foreach (CPMonsterTeamBridge item in allMonsterTeamBridge)
        {
            if (item.haveContent == true)
            {
                item.CanvasGroupAlpha1();
            }
            else
            {
                item.CanvasGroupAlpha0();
            }
        }
    }
    void ResetTeamBridgeData()
    {
        foreach (CPMonsterTeamBridge item in allMonsterTeamBridge)
        {
            item.haveContent = false;
        }
    }
    /// <summary>
    /// All switch buttons are turned off first. Only in SwitchMonsterIn mode is a filled,
    /// switchable slot's button turned on, and only if its hp is not zero; a fainted member's
    /// button stays off.
    /// </summary>
    private void OnStartPrepareCanvas()
    {
        ResetCanvasComponents();
        if (canvasStatus == CanvasStatus.SwitchMonsterIn)
        {
            foreach (CPMonsterTeamBridge item in allMonsterTeamBridge)
            {
                // if has content and not exist in the SwitchIndexList then it is not switchable is marked in that switchdisableindexlist
                if (item.haveContent && !BattleTurnManager.instances.TurnPlayer1.disableSwitchIndexList.Contains(item.indexLocationCanvas))
                {
                    if (item.ThisMonsterData.hp != 0)
                    {
                        item.ToggleSwitchInButton(true);
                    }
                    else
                    {
                        item.ToggleSwitchInButton(false);
                    }

                }
            }
        }

    }
    /// <summary>
    /// In switch mode, the pending switch input is cancelled before the canvas is hidden.
    /// </summary>
    public void CloseCanvasParentLogic()
    {
        if (canvasStatus == CanvasStatus.SwitchMonsterIn)
        {
            BattleMenuInputSwitchCanvas.instances.CancelInput();
        }

        PlayerCanvasManager.instances.ToggleTeamCanvasManagerParent(false);
    }
    private void ResetCanvasComponents()
    {
        foreach (CPMonsterTeamBridge item in allMonsterTeamBridge)
        {
            item.ToggleSwitchInButton(false);
        }
    }
    /// <summary>
    /// Passes the clicked slot index on to the battle menu's switch handler.
    /// </summary>
    public void ButtonSwitchNBMon(int switchPosition)
    {
        
        BattleMenuInputSwitchCanvas.instances.OnClickSwitch(switchPosition);
    }
}
