/*
 * Draws a monster's name, level, HP and energy as text and as slider fills on its battle label.
 * UpdateMonsterStatsCanvas reads the data through the on-screen monster's bridge and remembers
 * that monster. CheckIfTheMonsterIsNullInThisLabel later relies on that reference to hide labels
 * that were never bound. The data-only method fills the label without binding a monster.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OnScreenMonsterLabel : MonoBehaviour
{
    [Header("Label Parent Object")]
    public GameObject LabelParent;
    public GameObject FaintedText;

    [Header("Label Components")]
    public TextMeshProUGUI monsterName;
    public TextMeshProUGUI hpText;
    public TextMeshProUGUI energyText;
    public TextMeshProUGUI levelText;

    public Slider hpSlider;
    public Slider epSlider;

    [Header("This NBMonOnScreen")]
    public Image MonsterInUICanvas;
    public NBMonOnScreen ThatNBMonSpawnedInThisCanvas;

    [Header("Components Related to Team Management")]
    public Button NBMonTeamRemoveButton;

    public void UpdateValue2(string hp)
    {
        hpText.text = "10000";
    }

    public void UpdateMonsterStatsCanvas(NBMonOnScreen monsterOnScreen)
    {
        UpdateMonsterStatsCanvasBasedOnData(monsterOnScreen.monsterBridge.ThisMonsterData());
        ThatNBMonSpawnedInThisCanvas = monsterOnScreen;
    }

    public void UpdateMonsterStatsCanvasBasedOnData(NBMonDataSave monsterData)
    {
        monsterName.text = monsterData.nickName;

        // The text reads current over max, for example 45/120.
        hpText.text = string.Format("{0}/{1}", monsterData.hp.ToString(), monsterData.maxHp.ToString());
        energyText.text = string.Format("{0}/{1}", monsterData.energy.ToString(), monsterData.maxEnergy.ToString());
        levelText.text = monsterData.level.ToString();

        SetupSliders(monsterData);
    }

    public void CheckIfTheMonsterIsNullInThisLabel()
    {
        if(ThatNBMonSpawnedInThisCanvas == null)
            this.gameObject.SetActive(false);
    }

    public void SetupSliders(NBMonDataSave monsterData)
    {
        // Each fill is current divided by max, so 45 of 120 HP gives 0.375. A max of 0 makes the
        // float division give NaN or infinity.
        hpSlider.value = (float)monsterData.hp / (float)monsterData.maxHp;
        epSlider.value = (float)monsterData.energy / (float)monsterData.maxEnergy;
    }

}
