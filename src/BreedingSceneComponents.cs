/*
 * Holds the data tables and UI pieces that BreedingFunction drives. Recipes, NBMonBaseStats and
 * PlayerData are Inspector-filled arrays read by slot index or by scanning for a monsterId, and
 * most components publish themselves through a static instance in Awake. UIComponent shows one
 * slot's stats, potentials and skills across four pages, while slot buttons and the offspring
 * panel set which slot it reads and then refresh its texts.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// One breeding rule: the exact male and female monster ids that produce the offspring id.
/// </summary>
[System.Serializable]
public class Recipes
{
    [Header("Parents")]
    public string NBMon_Male;
    public string NBMon_Female;
    [Header("Off Spring")]
    public string NBMon_Offspring;
}

/// <summary>
/// Recipe table scanned in order by BreedingFunction.Breed; when several rules share a parent pair,
/// the earlier one wins.
/// </summary>
public class BreedingRecipe : MonoBehaviour
{
    public Recipes[] recipes;

    //Singleton
    public static BreedingRecipe instance;

    private void Awake()
    {
        instance = this;
    }
}

/// <summary>
/// Selection state for a parent slot; BreedingFunction.Update reads this component's Pressed on
/// both the male and the female slot objects.
/// </summary>
public class Male_NBMonSlot : MonoBehaviour
{
    public GameObject Model;

    public UIComponent uIComponent;

    [HideInInspector] public bool Pressed;

    //Singleton
    public static Male_NBMonSlot instance;

    /// <summary>
    /// Called with a player slot index: shows the model, marks the slot as picked for the check
    /// button, and points the linked UIComponent at that slot without redrawing its texts.
    /// </summary>
    public void OnSelectMaleNBMonButton(int NBMonSlot)
    {
        Model.SetActive(true);
        Pressed = true;
        uIComponent.NBMon_Int = NBMonSlot;

    }
}

/// <summary>
/// Per-species base values looked up by monsterId; BaseSkills needs at least eight entries because
/// offspring copy indices 0 to 7.
/// </summary>
[System.Serializable]
public class NBMonBaseStats
{
    [Header("NBMon's Name")]
    public string monsterId;

    [Header("Base Stats")]
    public int MaxHP;
    public int MaxEnergy;
    public int Speed;
    public int Attack;
    public int Defense;
    public int SpecialAttack;
    public int SpecialDefense;

    [Header("Base Skills")]
    public string[] BaseSkills;
    public string BasePassive;


}

/// <summary>
/// Lookups scan this array for an entry whose monsterId matches.
/// </summary>
public class NBMonStatsDataBase : MonoBehaviour
{
    public NBMonBaseStats[] NBMonBaseStatsDataBase;

    //Remember to use the string variable monsterId instead to call the NBMonBaseStatsDataBase directly.

    //Singleton
    public static NBMonStatsDataBase instance;

    private void Awake()
    {
        instance = this;
    }
}

/// <summary>
/// Panel for a newborn: hidden at start, then filled and shown by BreedingFunction after a birth.
/// </summary>
public class OffSpringNBMonSlot : MonoBehaviour
{
    public GameObject OffSpringNBMon_Model;

    public int NBMonSlot;

    public UIComponent uIComponent;

    [HideInInspector] public bool Pressed;

    //Singleton
    public static OffSpringNBMonSlot instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Model and stat panel stay hidden until an offspring exists.
    /// </summary>
    private void Start()
    {
        OffSpringNBMon_Model.SetActive(false);

        uIComponent.gameObject.SetActive(false);
    }

    /// <summary>
    /// uIComponent.instance is the reference UIComponent.Awake sets to itself, so this retargets
    /// that component to NBMonSlot and redraws its texts; it does not reactivate the panel hidden
    /// in Start.
    /// </summary>
    public void SetNBMonSlotNumber()
    {
        uIComponent.instance.NBMon_Int = NBMonSlot;
        uIComponent.instance.UpdateTexts();
    }

    /// <summary>
    /// Shows the model only while slot index 3 holds a monster.
    /// </summary>
    public void CheckModelForThe4thSlot()
    {
        if (PlayerData.instance.PlayerNBMonData[3].monsterId == string.Empty)
        {
            OffSpringNBMon_Model.SetActive(false);

            return;
        }

        OffSpringNBMon_Model.SetActive(true);
    }
}

/// <summary>
/// The player's monster slots, where an empty monsterId marks a free slot; breeding and
/// YourNBMonSlotUI read indices 0 to 3, so the array needs at least four entries.
/// </summary>
public class PlayerData : MonoBehaviour
{
    [Header("NBMon's Slot for Player")]
    public NBMonDataSave[] PlayerNBMonData;


    [Header("Singleton")]
    public static PlayerData instance;

    private void Awake()
    {
        instance = this;
    }
}

/// <summary>
/// Paged detail view of the slot at NBMon_Int.
/// </summary>
public class UIComponent : MonoBehaviour
{

    [Header("Buttons")]
    public Button Right;
    public Button Left;

    [Header("NBMon's Name")]
    public TextMeshProUGUI NBMon_Name;

    [Header("Page Number")]
    public int PageNumber;

    [Header("Monster's Int")]
    public int NBMon_Int;

    public GameObject Statistic;

    public GameObject Potential;

    public GameObject Skills;

    public GameObject Unique;

    [Header("TMPro Assets")]
    public TextMeshProUGUI StatisticText;
    public TextMeshProUGUI PotentialText;
    public TextMeshProUGUI BaseSkillText;
    public TextMeshProUGUI UniqueSkillText;
    public TextMeshProUGUI PassiveSkillText;

    //Singleton
    [HideInInspector] public UIComponent instance;

    /// <summary>
    /// The instance field is per object, not static, so each UIComponent refers only to itself.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        // Every view opens on page 1, the stats page.
        PageNumber = 1;

        NBMon_Name.text = PlayerData.instance.PlayerNBMonData[NBMon_Int].monsterId + " (" + PlayerData.instance.PlayerNBMonData[NBMon_Int].gender.ToString() + ")";

        StatisticAssign();

        PotentialAssign();

        BaseSkillAssign();

        UniqueSkillAssign();

        PassiveSkillAssign();

    }

    public void Update()
    {

        // Each page shows exactly one panel. Left is off on page 1 and Right on page 4, so the
        // buttons keep PageNumber within 1 to 4; any other value matches no branch and leaves the
        // panels as they were.
        if (PageNumber == 1)
        {
            Statistic.SetActive(true);

            Potential.SetActive(false);

            Skills.SetActive(false);

            Unique.SetActive(false);

            Right.interactable = true;

            Left.interactable = false;
        }

        if (PageNumber == 2)
        {
            Statistic.SetActive(false);

            Potential.SetActive(true);

            Skills.SetActive(false);

            Unique.SetActive(false);

            Right.interactable = true;

            Left.interactable = true;
        }

        if (PageNumber == 3)
        {
            Statistic.SetActive(false);

            Potential.SetActive(false);

            Skills.SetActive(true);

            Unique.SetActive(false);

            Right.interactable = true;

            Left.interactable = true;
        }

        if (PageNumber == 4)
        {
            Statistic.SetActive(false);

            Potential.SetActive(false);

            Skills.SetActive(false);

            Unique.SetActive(true);

            Right.interactable = false;

            Left.interactable = true;
        }
    }

    /// <summary>
    /// Same refresh as Start but without resetting the page, so the open page stays open when the
    /// slot changes.
    /// </summary>
    public void UpdateTexts()
    {
        NBMon_Name.text = PlayerData.instance.PlayerNBMonData[NBMon_Int].monsterId + " (" + PlayerData.instance.PlayerNBMonData[NBMon_Int].gender.ToString() + ")";

        StatisticAssign();

        PotentialAssign();

        BaseSkillAssign();

        UniqueSkillAssign();

        PassiveSkillAssign();
    }


    /// <summary>
    /// Switches the view to another slot and redraws at once.
    /// </summary>
    public void SlotButton(int slotIndex)
    {
        NBMon_Int = slotIndex;

        UpdateTexts();
    }

    public void LeftButton()
    {
        PageNumber--;
    }

    public void RightButton()
    {
        PageNumber++;
    }

    private void StatisticAssign()
    {
        NBMonDataSave NBMonParent = PlayerData.instance.PlayerNBMonData[NBMon_Int];


        StatisticText.text = "Level = " + NBMonParent.level.ToString() + 
            "\nMax HP = " + NBMonParent.maxHp.ToString() + 
            "\nMax Energy = " + NBMonParent.maxEnergy.ToString() +
            "\nSpeed = " + NBMonParent.speed.ToString() +
            "\nAttack = " + NBMonParent.attack.ToString() + 
            "\nDefense = " + NBMonParent.defense.ToString() + 
            "\nSpecial Attack = " + NBMonParent.specialAttack.ToString() +
            "\nSpecial Defense = " + NBMonParent.specialDefense.ToString();
    }
    

        
    private void PotentialAssign()
    {
        NBMonDataSave NBMonParent = PlayerData.instance.PlayerNBMonData[NBMon_Int];

        PotentialText.text = "HP Potential = " + NBMonParent.maxHpPotential.ToString() +
            "\nEnergy Potential = " + NBMonParent.maxEnergyPotential.ToString() +
            "\nSpeed Potential = " + NBMonParent.speedPotential.ToString() +
            "\nAttack Potential = " + NBMonParent.attackPotential.ToString() +
            "\nDefense Potential = " + NBMonParent.defensePotential.ToString() +
            "\nSpecial Attack Potential = " + NBMonParent.specialAttackPotential.ToString() +
            "\nSpecial Defense Potential = " + NBMonParent.specialDefensePotential.ToString();
    }

    private void BaseSkillAssign()
    {
        NBMonDataSave NBMonParent = PlayerData.instance.PlayerNBMonData[NBMon_Int];

        // Requires eight skillList entries here, four uniqueSkillList entries and two passiveList
        // entries below.
        BaseSkillText.text = NBMonParent.skillList[0] + "\n" +
            NBMonParent.skillList[1] + "\n" +
            NBMonParent.skillList[2] + "\n" +
            NBMonParent.skillList[3] + "\n" +
            NBMonParent.skillList[4] + "\n" +
            NBMonParent.skillList[5] + "\n" +
            NBMonParent.skillList[6] + "\n" +
            NBMonParent.skillList[7];

        BaseSkillText.color = Color.gray;
    }

    private void UniqueSkillAssign()
    {
        NBMonDataSave NBMonParent = PlayerData.instance.PlayerNBMonData[NBMon_Int];

        UniqueSkillText.text = NBMonParent.uniqueSkillList[0] + "\n" +
            NBMonParent.uniqueSkillList[1] + "\n" +
            NBMonParent.uniqueSkillList[2] + "\n" +
            NBMonParent.uniqueSkillList[3];

        UniqueSkillText.color = Color.green;
    }

    private void PassiveSkillAssign()
    {
        NBMonDataSave NBMonParent = PlayerData.instance.PlayerNBMonData[NBMon_Int];

        PassiveSkillText.text = NBMonParent.passiveList[0] + "\n" +
            NBMonParent.passiveList[1];

        PassiveSkillText.color = Color.blue;

    }
}

public class YourNBMonSlotUI : MonoBehaviour
{
    public GameObject PlayerSlotPanel;

    public TextMeshProUGUI SlotText;

    //Singleton
    public static YourNBMonSlotUI instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        CheckPlayerNBMonList();
    }


    /// <summary>
    /// Rebuilds the four-line list from slots 0 to 3; BreedingFunction calls it after each birth.
    /// </summary>
    public void CheckPlayerNBMonList()
    {
        PlayerData playerData = PlayerData.instance;

        SlotText.text = playerData.PlayerNBMonData[0].monsterId + " (" + playerData.PlayerNBMonData[0].gender.ToString() + ")"
            + "\n" + playerData.PlayerNBMonData[1].monsterId + " (" + playerData.PlayerNBMonData[1].gender.ToString() + ")"
            + "\n" + playerData.PlayerNBMonData[2].monsterId + " (" + playerData.PlayerNBMonData[2].gender.ToString() + ")"
            + "\n" + playerData.PlayerNBMonData[3].monsterId + " (" + playerData.PlayerNBMonData[3].gender.ToString() + ")";

    }
}
