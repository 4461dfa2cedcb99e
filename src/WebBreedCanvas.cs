/*
 * Renders the breeding screen's skill and passive lists as text rows cloned from one prefab. Start
 * fills four lists once from the parent data held by the linked WebBreeding. The "a" lists get
 * each parent's short skill and passive lists. The plain lists get the full skill list, a PASSIVE
 * header row and the full passive list. BreedCanvas runs after WebBreeding.Breed has picked the
 * offspring's skills and passives; it shows one of two monster objects at random and rebuilds the
 * third list from that result.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WebBreedCanvas : MonoBehaviour
{
    public WebBreeding breeding;
    public GameObject prefab;

    public GameObject skillList1;
    public GameObject skillList1a;
    public GameObject skillList2;
    public GameObject skillList2a;
    public GameObject skillList3;

    public GameObject monsterRand1;
    public GameObject monsterRand2;

    private void Start()
    {
        // Both monster objects start hidden, and only BreedCanvas reveals one of them.
        monsterRand1.SetActive(false);
        monsterRand2.SetActive(false);

        // Start runs once, so these rows show the parent lists as they are at that moment; later
        // edits to those lists are not shown.
        foreach (string item in breeding.FournBMon1SkillListTemp)
        {
            // The prefab must carry a legacy UI Text component, or GetComponent returns null and
            // setting the text throws.
            GameObject skill = Instantiate(prefab, skillList1a.transform);
            skill.GetComponent<Text>().text = item;
        }

        foreach (string item in breeding.One1PassiveListTemp)
        {
            GameObject skill = Instantiate(prefab, skillList1a.transform);
            skill.GetComponent<Text>().text = item;
        }

        foreach (string item in breeding.nBMon1SkillListTemp)
        {
            GameObject skill = Instantiate(prefab, skillList1.transform);
            skill.GetComponent<Text>().text = item;
        }

        // The header row is placed between the skill rows and the passive rows of the same list,
        // so rows must be added in this order.
        GameObject skillName1 = Instantiate(prefab, skillList1.transform);
        skillName1.GetComponent<Text>().text = "PASSIVE";

        foreach (string item in breeding.nBMon1PassiveListTemp)
        {
            GameObject skill = Instantiate(prefab, skillList1.transform);
            skill.GetComponent<Text>().text = item;
        }


        // The second parent's lists are built the same way as the first parent's, into skillList2a
        // and skillList2.
        foreach (string item in breeding.FournBMon2SkillListTemp)
        {
            GameObject skill = Instantiate(prefab, skillList2a.transform);
            skill.GetComponent<Text>().text = item;
        }

        foreach (string item in breeding.One2PassiveListTemp)
        {
            GameObject skill = Instantiate(prefab, skillList2a.transform);
            skill.GetComponent<Text>().text = item;
        }

        foreach (string item in breeding.nBMon2SkillListTemp)
        {
            GameObject skill = Instantiate(prefab, skillList2.transform);
            skill.GetComponent<Text>().text = item;
        }

        GameObject skillName2 = Instantiate(prefab, skillList2.transform);
        skillName2.GetComponent<Text>().text = "PASSIVE";

        foreach (string item in breeding.nBMon2PassiveListTemp)
        {
            GameObject skill = Instantiate(prefab, skillList2.transform);
            skill.GetComponent<Text>().text = item;
        }





    }

    public void BreedCanvas()
    {
        monsterRand1.SetActive(false);
        monsterRand2.SetActive(false);

        // Integer Random.Range excludes its upper bound, so dice is 1 or 2 and exactly one monster
        // object is shown on each call.
        int dice = Random.Range(1, 3);
        Debug.Log(dice);

        if (dice == 1)
        {
            monsterRand1.SetActive(true);
        }
        else if (dice == 2)
        {
            monsterRand2.SetActive(true);
        }

        // Rows from a previous Breed are removed before new ones are added, so breeding again does
        // not stack a second list under the first.
        int transformCount = skillList3.transform.childCount;
        for (int i = transformCount - 1; i >= 0; i--)
        {
            Destroy(skillList3.transform.GetChild(i).gameObject);
        }

        // useSkillPool is read through the field after SetSkills has replaced it, so the newest
        // picks are shown.
        foreach (string item in breeding.useSkillPool)
        {
            GameObject skill = Instantiate(prefab, skillList3.transform);
            skill.GetComponent<Text>().text = item;
        }

        // The same header-then-passives layout as the parent lists is used for the offspring.
        GameObject skillName = Instantiate(prefab, skillList3.transform);
        skillName.GetComponent<Text>().text = "PASSIVE";

        foreach (string item in breeding.usePassive)
        {
            GameObject skill = Instantiate(prefab, skillList3.transform);
            skill.GetComponent<Text>().text = item;
        }
    }
}
