/*
 * Shows one monster's experience on a card with two sliders, before and after a battle.
 * InsertBeforeBattleEXPValues, or InsertEXPValues with a blank name, saves the pre-battle
 * currentExp in CurEXP and fills the default slider. InsertAfterBattleEXPValues must then run on
 * the same card. It prints the gain measured against CurEXP, or hands off to LevelUPEXPUIUpdate
 * when the monster's NBMonLevelUp flag is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NBMonEXPCard : MonoBehaviour
{
    [Header("Text Components")]
    public TextMeshProUGUI NBMonName;
    public TextMeshProUGUI NBMonEXPRequirement;
    public TextMeshProUGUI NBMonEXPGained;
    public TextMeshProUGUI NBMonLevel;

    [Header("Slider Components")]
    public Slider DefaultEXPSlider;
    public Slider GainedEXPSlider;
    /// <summary>
    /// This is the pre-battle experience that the Insert methods store; the after-battle gain is
    /// measured against it.
    /// </summary>
    int CurEXP;

    public void InsertBeforeBattleEXPValues(NBMonDataSave ThisMonster)
    {
        NBMonName.text = ThisMonster.nickName;
        NBMonEXPRequirement.text = ThisMonster.nextLevelExpRequired.ToString();
        CurEXP = ThisMonster.currentExp;
        NBMonLevel.text = ThisMonster.level.ToString();

        // The fill is a fraction, so 30 of 120 experience gives 0.25. The float casts keep integer
        // division from truncating this to 0.
        DefaultEXPSlider.value = (float)ThisMonster.currentExp / (float)ThisMonster.nextLevelExpRequired;
        GainedEXPSlider.value = 0;
    }

    public void InsertEXPValues(NBMonDataSave ThisMonster)
    {
        NBMonName.text = string.Empty;
        NBMonEXPRequirement.text = ThisMonster.nextLevelExpRequired.ToString();
        CurEXP = ThisMonster.currentExp;
        NBMonLevel.text = ThisMonster.level.ToString();
        DefaultEXPSlider.value = (float)ThisMonster.currentExp / (float)ThisMonster.nextLevelExpRequired;
        GainedEXPSlider.value = 0;
    }

    public void InsertAfterBattleEXPValues(NBMonDataSave ThisMonster)
    {
        NBMonEXPRequirement.text = ThisMonster.nextLevelExpRequired.ToString();

        if (ThisMonster.NBMonLevelUp)
        {
            LevelUPEXPUIUpdate(ThisMonster);
        }
        else
        {
            // With CurEXP at 30 and currentExp at 55, the label shows +25XP. If the value drops
            // below CurEXP, neither branch sets the text and the earlier label stays.
            if (ThisMonster.currentExp - CurEXP > 0)
            {
                NBMonEXPGained.text = "+" + (ThisMonster.currentExp - CurEXP).ToString() + "XP";
            }

            if (ThisMonster.currentExp - CurEXP == 0)
            {
                NBMonEXPGained.text = "Does not get XP!";
            }

            NBMonLevel.text = ThisMonster.level.ToString();
            GainedEXPSlider.value = (float)ThisMonster.currentExp / (float)ThisMonster.nextLevelExpRequired;

            // Only LevelUPEXPUIUpdate turns this text green, so a card that showed a level-up in
            // an earlier call keeps its Level UP! label.
            if (NBMonEXPGained.color == Color.green)
            {
                NBMonEXPGained.text = "Level UP!";
                NBMonEXPRequirement.text = ThisMonster.nextLevelExpRequired.ToString();
                GainedEXPSlider.value = (float)ThisMonster.currentExp / (float)ThisMonster.nextLevelExpRequired;
                
                Debug.Log(((float)ThisMonster.currentExp).ToString() + "/" + ((float)ThisMonster.nextLevelExpRequired).ToString());
            }
        }
    }

    public void LevelUPEXPUIUpdate(NBMonDataSave ThisMonster)
    {
        NBMonEXPRequirement.text = ThisMonster.nextLevelExpRequired.ToString();
        NBMonEXPGained.color = Color.green;
        NBMonEXPGained.text = ("Level UP!");
        NBMonLevel.text = ThisMonster.level.ToString();

        // On a level-up the old bar is emptied, and the gained slider shows progress into the new
        // level.
        DefaultEXPSlider.value = 0;

        GainedEXPSlider.value = (float)ThisMonster.currentExp / (float)ThisMonster.nextLevelExpRequired;

        // This clears the flag on the shared data object, so the next call for that monster takes
        // the normal branch.
        ThisMonster.NBMonLevelUp = false;

    }
}
