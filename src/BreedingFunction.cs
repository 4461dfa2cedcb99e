/*
 * Runs the breeding screen: Update sets the check and breed buttons and toggles the slot panel
 * with E, CheckNBMonParents validates the parents at the slot indices Male and Female in
 * PlayerData, and Breed finds a recipe for that pair and writes an offspring into the first empty
 * slot. The offspring is built in a fixed order: identity and level, averaged potentials, stats
 * from NBMonStatsDataBase, full HP and energy, skills, unique skills and passives, and then the
 * slot list and offspring panel are refreshed. All state is shared through the singletons
 * PlayerData, BreedingRecipe, NBMonStatsDataBase, YourNBMonSlotUI and OffSpringNBMonSlot, which
 * must have run Awake before any button is used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;


public class BreedingFunction : MonoBehaviour
{
    /// <summary>
    /// Male and Female are indices into PlayerData.PlayerNBMonData, read by every breeding step, so
    /// the pair that passed CheckNBMonParents is the pair Breed uses only if they are not changed
    /// in between.
    /// </summary>
    [Header("Player's NBMon Slot")]
    public int Male;
    public int Female;

    public TextMeshProUGUI DebugText;

    public GameObject PlayerSlot;

    [Header("Breed Button")]
    public Button breedButton;
    public Button checkButton;

    public GameObject MaleObject;
    public GameObject FemaleObject;

    /// <summary>
    /// Set as a pair by CheckNBMonParents; both become true only after a check finds a male and a
    /// female with non-zero fertility, and Update uses them to gate the breed button.
    /// </summary>
    private bool MaleEligible;
    private bool FemaleEligible;

    /// <summary>
    /// Offspring monster id taken from the matched recipe in Breed and read by
    /// GenerateOffSpringNBMonIntoPlayerSlot.
    /// </summary>
    private string NBMon_Offspring;

    /// <summary>
    /// Scratch results of GenerateOffSpringUniqueSkills, copied into the offspring's
    /// uniqueSkillList right after that call.
    /// </summary>
    private string MoveSet1;
    private string MoveSet2;
    private string MoveSet3;
    private string MoveSet4;

    //Singleton
    public static BreedingFunction instance;

    /// <summary>
    /// Whichever instance runs Awake last becomes the shared one.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        Debug.Log("Press E to Close or Open the Player's NBMon Slot.");

        // The check button starts disabled and Update enables it once both parent slots have been
        // picked.
        checkButton.interactable = false;

    }

    private void Update()
    {
        // Since the flags are always written together, this disables breeding until a check
        // passes.
        if (MaleEligible == false && FemaleEligible == false)
        {
            breedButton.interactable = false;
        }

        else breedButton.interactable = true;

        // Both parent objects carry a Male_NBMonSlot component whose Pressed is set by its select
        // button; this method only ever enables the check button, so it stays on once enabled.
        if (MaleObject.GetComponent<Male_NBMonSlot>().Pressed == true && FemaleObject.GetComponent<Male_NBMonSlot>().Pressed == true)
            checkButton.interactable = true;

        if(Input.GetKeyDown(KeyCode.E))
        {
            // E flips the player slot panel between shown and hidden.
            PlayerSlot.SetActive(!PlayerSlot.activeInHierarchy);
        }
    }

    /// <summary>
    /// The first index must hold a male and the second a female, then both need non-zero fertility;
    /// either failure clears both flags and returns early, and only full success sets them.
    /// </summary>
    public void CheckNBMonParents()
    {
        if(PlayerData.instance.PlayerNBMonData[Male].gender == NBMonProperties.Gender.Male && PlayerData.instance.PlayerNBMonData[Female].gender == NBMonProperties.Gender.Female)
        {
            Debug.Log("Both NBMons are eligible to Breed, " 
                + PlayerData.instance.PlayerNBMonData[Male].monsterId + "(Male)'s" + " Fertility Point = " + PlayerData.instance.PlayerNBMonData[Male].fertility + ", "
                + PlayerData.instance.PlayerNBMonData[Female].monsterId + "(Female)'s" + " Fertility Point = " + PlayerData.instance.PlayerNBMonData[Female].fertility + ".");

        }
        else
        {
            Debug.Log("Both your NBMons are not eligible to Breed!");
            MaleEligible = false;
            FemaleEligible = false;
            return;
        }


        // Breed lowers fertility by one per birth and then calls this method again, so a parent
        // that starts at 1 fails here after one offspring.
        if (PlayerData.instance.PlayerNBMonData[Male].fertility == 0 || PlayerData.instance.PlayerNBMonData[Female].fertility == 0)
        {
            Debug.Log("One of your NBMons fertility level is 0!");

            MaleEligible = false;
            FemaleEligible = false;
            return;
        }

        MaleEligible = true;
        FemaleEligible = true;

    }

    /// <summary>
    /// Refuses when slots 0 to 3 all hold a monster, then scans recipes in array order and acts
    /// only on the first whose male and female ids equal the parents' ids; with no match nothing
    /// changes, fertility included.
    /// </summary>
    public void Breed()
    {
        if (PlayerData.instance.PlayerNBMonData[0].monsterId != string.Empty && PlayerData.instance.PlayerNBMonData[1].monsterId != string.Empty && 
            PlayerData.instance.PlayerNBMonData[2].monsterId != string.Empty && PlayerData.instance.PlayerNBMonData[3].monsterId != string.Empty)
        {
            Debug.LogWarning("Your NBMonSlot is FULL! Unable to breed, please remove your NBMonSlot by restarting your game");

            return;
        }

        //Create NBMonData Name and equip NBMonDataSave with male/female NBMon
        NBMonDataSave NBMonMaleData = PlayerData.instance.PlayerNBMonData[Male];
        NBMonDataSave NBMonFemaleData = PlayerData.instance.PlayerNBMonData[Female];

        for (int i = 0; i < BreedingRecipe.instance.recipes.Length; i++)
        {
            string NBMonMaleID = BreedingRecipe.instance.recipes[i].NBMon_Male;

            string NBMonFemaleID = BreedingRecipe.instance.recipes[i].NBMon_Female;

            string NBMonDataOffSpring = BreedingRecipe.instance.recipes[i].NBMon_Offspring;

            // Order matters: recipe (A, B) matches Male holding A and Female holding B, but not
            // Male holding B and Female holding A.
            if (NBMonMaleData.monsterId == NBMonMaleID && NBMonFemaleData.monsterId == NBMonFemaleID)
            {
                //Deduct Fertility Points
                NBMonMaleData.fertility--;
                NBMonFemaleData.fertility--;

                NBMon_Offspring = NBMonDataOffSpring;

                // NBMon_Offspring must be set first, since the generator reads the offspring id
                // from that field.
                GenerateOffSpringNBMonIntoPlayerSlot();

                //Check the parents again, so a parent with no fertility left can't breed
                CheckNBMonParents();

                return;
            }
        }

    }

    /// <summary>
    /// Fills the first slot whose monsterId is empty and returns; with no empty slot nothing is
    /// written. Steps are ordered because later ones read earlier results: monsterId before the
    /// database lookups, level and potentials before stats, stats before HP and energy.
    /// </summary>
    private void GenerateOffSpringNBMonIntoPlayerSlot()
    {
        for (int i = 0; i < PlayerData.instance.PlayerNBMonData.Length; i++)
        {
            NBMonDataSave NBMonOffSpringData = PlayerData.instance.PlayerNBMonData[i];

            //Get parents' stats for comparison
            NBMonDataSave NBMonMaleData = PlayerData.instance.PlayerNBMonData[Male];
            NBMonDataSave NBMonFemaleData = PlayerData.instance.PlayerNBMonData[Female];

            // An empty monsterId marks a free slot.
            if (NBMonOffSpringData.monsterId == string.Empty)
            {
                //Replace owner
                NBMonOffSpringData.owner = NBMonMaleData.owner;

                //Replace nickName with the owner
                NBMonOffSpringData.nickName = NBMonMaleData.owner;

                //Replace monsterId with Offspring
                NBMonOffSpringData.monsterId = NBMon_Offspring;

                //Reset fertility point to 5
                NBMonOffSpringData.fertility = 5;

                //Replace new unique id for offspring
                NBMonOffSpringData.uniqueId = Random.Range(0, 10000000).ToString();

                //Default exp required to next level is 1000
                NBMonOffSpringData.nextLevelExpRequired = 1000;

                //Generate gender for offspring
                if (Random.Range(0, 100) > 50)
                {
                    // Integer Random.Range excludes the upper bound, so the roll is 0 to 99 and
                    // values 51 to 99 give male, 49 chances in 100; otherwise female.
                    NBMonOffSpringData.gender = NBMonProperties.Gender.Male;
                }

                else NBMonOffSpringData.gender = NBMonProperties.Gender.Female;

                //Set level to 1
                NBMonOffSpringData.level = 1;

                //Generate potential for offspring based on parents
                NBMonOffSpringData.maxHpPotential = (NBMonMaleData.maxHpPotential + NBMonFemaleData.maxHpPotential) / 2 + UnityEngine.Random.Range(-10, 10); ;
                // Each potential is the parents' integer average plus a roll of -10 to 9; parents
                // at 40 and 61 give 101 / 2 = 50, so the child lands between 40 and 59.
                NBMonOffSpringData.maxEnergyPotential = (NBMonMaleData.maxEnergyPotential + NBMonFemaleData.maxEnergyPotential) / 2 + UnityEngine.Random.Range(-10, 10); ;
                NBMonOffSpringData.speedPotential = (NBMonMaleData.speedPotential + NBMonFemaleData.speedPotential) / 2 + UnityEngine.Random.Range(-10, 10); ;
                NBMonOffSpringData.attackPotential = (NBMonMaleData.attackPotential + NBMonFemaleData.attackPotential) / 2 + UnityEngine.Random.Range(-10, 10); ;
                NBMonOffSpringData.defensePotential = (NBMonMaleData.defensePotential + NBMonFemaleData.defensePotential) / 2 + UnityEngine.Random.Range(-10, 10); ;
                NBMonOffSpringData.specialAttackPotential = (NBMonMaleData.specialAttackPotential + NBMonFemaleData.specialAttackPotential) / 2 + UnityEngine.Random.Range(-10, 10); ;
                NBMonOffSpringData.specialDefensePotential = (NBMonMaleData.specialDefensePotential + NBMonFemaleData.specialDefensePotential) / 2 + UnityEngine.Random.Range(-10, 10); ;

                //Update MaxHP, MaxEnergy, Speed, Attack, Defense, SpecialAttack, SpecialDefense
                UpdateMonsterStat(i);

                //After calculating Stats, make HP and Energy = MaxHP and MaxEnergy
                NBMonOffSpringData.hp = NBMonOffSpringData.maxHp;
                // HP and energy start full, copied from the max values UpdateMonsterStat just
                // produced.
                NBMonOffSpringData.energy = NBMonOffSpringData.maxEnergy;

                //Replace Skill List for NBMon
                GenerateOffSpringSkills(i);

                //Replace Unique Skill List for NBMon
                GenerateOffSpringUniqueSkills();

                // MoveSet fields were filled by the GenerateOffSpringUniqueSkills call just above,
                // two picks from the father and two from the mother.
                NBMonOffSpringData.uniqueSkillList[0] = MoveSet1;
                NBMonOffSpringData.uniqueSkillList[1] = MoveSet2;
                NBMonOffSpringData.uniqueSkillList[2] = MoveSet3;
                NBMonOffSpringData.uniqueSkillList[3] = MoveSet4;

                //Replace passiveList for NBMon
                GenerateOffSpringPassive(i);

                //Update Player's NBMonSlot UI
                YourNBMonSlotUI.instance.CheckPlayerNBMonList();

                //Set active NBMon for OffSpring
                OffSpringNBMonSlot.instance.NBMonSlot = i;
                // Pointing the offspring panel at slot i and refreshing it makes it show the
                // newborn.
                OffSpringNBMonSlot.instance.SetNBMonSlotNumber();

                // Reveals the offspring model that OffSpringNBMonSlot.Start hid.
                OffSpringNBMonSlot.instance.OffSpringNBMon_Model.SetActive(true);

                Debug.Log(NBMonOffSpringData.monsterId + "'s was born!");

                // Returning here fills only one empty slot per birth.
                return;
            }

        }
    }

    
    //To generate offSpring Skills
    private void GenerateOffSpringSkills(int slotIndex)
    {
        // Copies the eight base skills of the database entry whose monsterId matches the
        // offspring; with no match the list is left as it was, and if several entries match the
        // last one wins. BaseSkills needs at least eight entries and the slot's skillList eight
        // elements.
        NBMonDataSave NBMonOffSpringData = PlayerData.instance.PlayerNBMonData[slotIndex];

        for (int i = 0; i < NBMonStatsDataBase.instance.NBMonBaseStatsDataBase.Length; i++)
        {
            if (NBMonOffSpringData.monsterId != NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].monsterId)
                continue;

            NBMonOffSpringData.skillList[0] = NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].BaseSkills[0];
            NBMonOffSpringData.skillList[1] = NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].BaseSkills[1];
            NBMonOffSpringData.skillList[2] = NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].BaseSkills[2];
            NBMonOffSpringData.skillList[3] = NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].BaseSkills[3];
            NBMonOffSpringData.skillList[4] = NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].BaseSkills[4];
            NBMonOffSpringData.skillList[5] = NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].BaseSkills[5];
            NBMonOffSpringData.skillList[6] = NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].BaseSkills[6];
            NBMonOffSpringData.skillList[7] = NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].BaseSkills[7];



        }
    }

    /// <summary>
    /// Slots one and two draw from the father, three and four from the mother; each takes a random
    /// entry from the parent's skillList with 49 chances in 100, else from its uniqueSkillList.
    /// Integer Random.Range excludes Count, so any drawn index is valid as long as the chosen list
    /// has at least one entry.
    /// </summary>
    private void GenerateOffSpringUniqueSkills()
    {

        NBMonDataSave NBMonMaleData = PlayerData.instance.PlayerNBMonData[Male];
        NBMonDataSave NBMonFemaleData = PlayerData.instance.PlayerNBMonData[Female];

        //First slot
        if (Random.Range(0, 100) > 50)
        {
            MoveSet1 = NBMonMaleData.skillList[(Random.Range(0, NBMonMaleData.skillList.Count))];

        }

        else MoveSet1 = NBMonMaleData.uniqueSkillList[(Random.Range(0, NBMonMaleData.uniqueSkillList.Count))];

        //Second slot
        if (Random.Range(0, 100) > 50)
        {
            MoveSet2 = NBMonMaleData.skillList[(Random.Range(0, NBMonMaleData.skillList.Count))];

        }

        else MoveSet2 = NBMonMaleData.uniqueSkillList[(Random.Range(0, NBMonMaleData.uniqueSkillList.Count))];

        //Third slot
        if (Random.Range(0, 100) > 50)
        {
            MoveSet3 = NBMonFemaleData.skillList[(Random.Range(0, NBMonFemaleData.skillList.Count))];

        }

        else MoveSet3 = NBMonFemaleData.uniqueSkillList[(Random.Range(0, NBMonFemaleData.uniqueSkillList.Count))];

        //Fourth slot
        if (Random.Range(0, 100) > 50)
        {
            MoveSet4 = NBMonFemaleData.skillList[(Random.Range(0, NBMonFemaleData.skillList.Count))];

        }

        else MoveSet4 = NBMonFemaleData.uniqueSkillList[(Random.Range(0, NBMonFemaleData.uniqueSkillList.Count))];
    }

    
    /// <summary>
    /// Passive slot 0 is the base passive of the offspring's database entry; slot 1 copies the
    /// father's slot 1 with 49 chances in 100, else the mother's, so both parents need at least two
    /// passive entries.
    /// </summary>
    private void GenerateOffSpringPassive(int slotIndex)
    {
        NBMonDataSave NBMonOffSpringData = PlayerData.instance.PlayerNBMonData[slotIndex];
        NBMonDataSave NBMonMaleData = PlayerData.instance.PlayerNBMonData[Male];
        NBMonDataSave NBMonFemaleData = PlayerData.instance.PlayerNBMonData[Female];

        for (int i = 0; i < NBMonStatsDataBase.instance.NBMonBaseStatsDataBase.Length; i++)
        {
            if (NBMonOffSpringData.monsterId != NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].monsterId)
                continue;

            NBMonOffSpringData.passiveList[0] = NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].BasePassive;

        }

        //Second slot
        if (Random.Range(0, 100) > 50)
        {
            NBMonOffSpringData.passiveList[1] = NBMonMaleData.passiveList[1];

        }

        else NBMonOffSpringData.passiveList[1] = NBMonFemaleData.passiveList[1];

    }


    /// <summary>
    /// Recomputes the seven stats of the monster at slotIndex from its database base values, its
    /// potentials and its level; with no matching database entry the stats keep their old values.
    /// </summary>
    public void UpdateMonsterStat(int slotIndex)
    {
        NBMonDataSave NBMonOffSpringData = PlayerData.instance.PlayerNBMonData[slotIndex];

        for (int i = 0; i < NBMonStatsDataBase.instance.NBMonBaseStatsDataBase.Length; i++)
        {
            if (NBMonOffSpringData.monsterId != NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].monsterId)
                continue;

            NBMonOffSpringData.maxHp = CalculateStats(NBMonOffSpringData.maxHp, NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].MaxHP, NBMonOffSpringData.maxHpPotential, slotIndex);

            NBMonOffSpringData.maxEnergy = CalculateStats(NBMonOffSpringData.maxEnergy, NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].MaxEnergy, NBMonOffSpringData.maxEnergyPotential, slotIndex);

            NBMonOffSpringData.speed = CalculateStats(NBMonOffSpringData.speed, NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].Speed, NBMonOffSpringData.speedPotential, slotIndex);

            NBMonOffSpringData.attack = CalculateStats(NBMonOffSpringData.attack, NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].Attack, NBMonOffSpringData.attackPotential, slotIndex);

            NBMonOffSpringData.defense = CalculateStats(NBMonOffSpringData.defense, NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].Defense, NBMonOffSpringData.defensePotential, slotIndex);

            NBMonOffSpringData.specialAttack = CalculateStats(NBMonOffSpringData.specialAttack, NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].SpecialAttack, NBMonOffSpringData.specialAttackPotential, slotIndex);

            NBMonOffSpringData.specialDefense = CalculateStats(NBMonOffSpringData.specialDefense, NBMonStatsDataBase.instance.NBMonBaseStatsDataBase[i].SpecialDefense, NBMonOffSpringData.specialDefensePotential, slotIndex);
            
        }
    }

    
    /// <summary>
    /// Adds baseValue plus floor(potential / 50) once per level on top of baseValue. Example: base
    /// 10, potential 120, level 1 gives 10 + (10 + 2) = 22. The useValue argument is not used.
    /// </summary>
    private int CalculateStats(int useValue, int baseValue, int potential, int slotIndex)
    {
        // Starting from baseValue means the result at level 0 is just baseValue.
        int currentValue = baseValue;

        //Add the growth once per level
        for (int i = 0; i < PlayerData.instance.PlayerNBMonData[slotIndex].level; i++)
        {
            // Each level adds the same amount: base 10, potential 120 at level 2 gives 10 + 12 +
            // 12 = 34. A potential under 50 adds nothing extra, and a negative one such as -20
            // floors to -1.
            int newValue = baseValue + (int)System.Math.Floor(potential / 50f);

            currentValue += newValue;
        }

        return currentValue;
    }

    public void OnApplicationQuit()
    {
        // Application.Quit is ignored in the editor; Unity also sends a message by this name when
        // the application quits.
        Application.Quit();
    }

    public void OnResetButton()
    {
        // Reloads the breeding scene by name, so that scene must be listed in the build settings.
        SceneManager.LoadScene("NBMonBreedingScene");
    }
}
