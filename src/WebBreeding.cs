/*
 * Picks an offspring's four skills and two passives from two parents' lists and passes the result
 * to WebBreedCanvas for display. Breed runs SetSkills, then SetPassive, then the canvas refresh,
 * and this order matters because the canvas reads useSkillPool and usePassive. Each picker merges
 * the parents' full lists into one pool that keeps duplicates, and their short lists into a
 * deduplicated pool. It then draws from one pool or the other in each round. SetEV separately
 * copies seven stat potentials from one randomly chosen parent.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class WebBreeding : MonoBehaviour
{
    public WebBreedCanvas webBreedCanvas;

    public NBMonBridge nBMon1;
    public List<NBMonBridge> parentNBmon;

    public List<string> FournBMon1SkillListTemp;
    public List<string> nBMon1SkillListTemp;

    public List<string> One1PassiveListTemp;
    public List<string> nBMon1PassiveListTemp;

    public NBMonBridge nBMon2;
    public List<string> FournBMon2SkillListTemp;
    public List<string> nBMon2SkillListTemp;

    public List<string> One2PassiveListTemp;
    public List<string> nBMon2PassiveListTemp;

    public NBMonBridge createdNBmon;

    public GameObject webBreedingCanvas;

    public List<string> allSkillPool;
    public List<string> useSkillPool;
    public List<string> allSkillPoolFull;

    public List<string> allPassivePool;
    public List<string> usePassive;
    public List<string> allPassivePoolFull;

    /// <summary>
    /// Each EV starts at 50 until SetEV overwrites all seven with one parent's potentials.
    /// </summary>
    public int maxHpEV = 50;
    public int maxEnergyEV = 50;
    public int speedEV = 50;
    public int attackEV = 50;
    public int specialAttackEV = 50;
    public int defenseEV = 50;
    public int specialDefenseEV = 50;

    public void Start()
    {
    }

    public void LoadScene()
    {
        // Loading by name needs a scene called TurnBased in the build settings.
        UnityEngine.SceneManagement.SceneManager.LoadScene("TurnBased");
    }

    public void Breed()
    {
        SetSkills();
        SetPassive();
        webBreedCanvas.BreedCanvas();
    }

    public void SetSkills()
    {
        // The pools are filled again from these parents on every Breed call.
        allSkillPoolFull.Clear();
        allSkillPool.Clear();
        // The full pool keeps duplicates, so a skill both parents have is twice as likely to be
        // drawn in the full-pool branch.
        allSkillPoolFull.AddRange(nBMon1SkillListTemp);
        allSkillPoolFull.AddRange(nBMon2SkillListTemp);

        allSkillPool.AddRange(FournBMon1SkillListTemp);
        allSkillPool.AddRange(FournBMon2SkillListTemp);
        // Distinct followed by ToList builds a new list, so the field is given a new object rather
        // than edited in place.
        allSkillPool = allSkillPool.Distinct<string>().ToList();

        // Emptied so each Breed starts from zero picks; rounds 1, 2 and 3 then end with 2, 3 and 4
        // picks, so three rounds always complete the set.
        useSkillPool.Clear();

        // Each round picks the full pool on a roll of 1 and the smaller pool on 2 or 3, so the
        // full pool is used about a third of the time; a smaller pool of fewer than four skills
        // always gives way to the full pool.
        for (int i = 1; useSkillPool.Count < 4; i++)
        {
            int dice = Random.Range(1, 4);

            // The smaller pool is used only when it holds four or more distinct skills; each round
            // starts with at most three picks, so an unused one always remains and the inner loop
            // can finish.
            if (dice == 1 || allSkillPool.Count < 4)
            {
                // The inner loop runs until Count is past i, so the first round adds two entries;
                // a skill drawn twice is dropped while the full pool has one not drawn yet.
                // With an empty pool the indexing fails.
                while (useSkillPool.Count <= i)
                {
                    dice = Random.Range(0, allSkillPoolFull.Count);
                    useSkillPool.Add(allSkillPoolFull[dice]);
                    // Once every full-pool skill has been picked, Distinct is skipped and repeats
                    // are kept, which lets parents with fewer than four skills in total still
                    // reach four entries.
                    if (allSkillPoolFull.Except(useSkillPool).Any()) useSkillPool = useSkillPool.Distinct<string>().ToList();
                }
            }
            else
            {
                while (useSkillPool.Count <= i)
                {
                    dice = Random.Range(0, allSkillPool.Count);
                    useSkillPool.Add(allSkillPool[dice]);
                    // Distinct runs on every add here, so after this line the list holds no
                    // repeat, including any repeat kept from an earlier full-pool round.
                    useSkillPool = useSkillPool.Distinct<string>().ToList();
                }
            }
        }
    }

    public void SetEV()
    {
        // One parent supplies all seven values, so EVs are never mixed across parents; with an
        // empty parentNBmon, the indexing throws.
        int dice = Random.Range(0, parentNBmon.Count);

        maxHpEV = parentNBmon[dice].ThisMonsterData().maxHpPotential;
        maxEnergyEV = parentNBmon[dice].ThisMonsterData().maxEnergyPotential;
        speedEV = parentNBmon[dice].ThisMonsterData().speedPotential;
        attackEV = parentNBmon[dice].ThisMonsterData().attackPotential;
        specialAttackEV = parentNBmon[dice].ThisMonsterData().specialAttackPotential;
        defenseEV = parentNBmon[dice].ThisMonsterData().defensePotential;
        specialDefenseEV = parentNBmon[dice].ThisMonsterData().specialDefensePotential;
    }

    public void SetPassive()
    {
        allPassivePool.Clear();
        allPassivePoolFull.Clear();

        allPassivePool.AddRange(One1PassiveListTemp);
        allPassivePool.AddRange(One2PassiveListTemp);

        allPassivePoolFull.AddRange(nBMon1PassiveListTemp);
        allPassivePoolFull.AddRange(nBMon2PassiveListTemp);
        allPassivePool = allPassivePool.Distinct<string>().ToList();

        // With a target of two, only round 1 runs and it fills to two picks, so one roll decides
        // whether both passives come from the full or the short pool.
        usePassive.Clear();

        for (int i = 1; usePassive.Count < 2; i++)
        {
            int dice = Random.Range(1, 4);

            // The short pool needs at least two distinct passives, so it can always supply two
            // without repeats.
            if (dice == 1 || allPassivePool.Count < 2)
            {
                while (usePassive.Count <= i)
                {
                    dice = Random.Range(0, allPassivePoolFull.Count);
                    usePassive.Add(allPassivePoolFull[dice]);
                    // As with skills, repeats are kept only after every full-pool passive has been
                    // picked.
                    if (allPassivePoolFull.Except(usePassive).Any()) usePassive = usePassive.Distinct<string>().ToList();
                }
            }
            else
            {
                while (usePassive.Count <= i)
                {
                    dice = Random.Range(0, allPassivePool.Count);
                    usePassive.Add(allPassivePool[dice]);
                    usePassive = usePassive.Distinct<string>().ToList();
                }
            }
        }
    }

    public void UpdateCanvas()
    {

    }
}
