/*
 * Holds the list of wild NBMon prefabs that capture balls search by name, plus one
 * IncrementOnDestroy and one DialogueSystemTrigger in the scene. When a monster is caught, the
 * settings of its prefab's components are copied onto these scene components, which are then
 * fired. This lets quest counters advance for monsters whose own components live on prefabs.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;

public class WildNBMon_Database : MonoBehaviour
{
    public GameObject[] WildNBMonList;

    public IncrementOnDestroy IncrementOnDestroy;
    public DialogueSystemTrigger DialogueSystemTrigger;
    public QuestManager QuestManagerInScene;

    public void CatchedNBMonToDialogueSystemVariable(string WildNBMonName, IncrementOnDestroy QuestParam, DialogueSystemTrigger QuestSystem)
    {
        // Logs the name with any "_Behavior" suffix removed.
        Debug.Log(WildNBMonName.Replace("_Behavior", ""));
        InsertIncrementOnDestroyParameters(QuestParam);
        InsertDialogueSystemTriggerParameters(QuestSystem);
        // Incrementing first means the trigger is checked after the counter has changed.
        if (IncrementOnDestroy != null)
        {
            IncrementOnDestroy.TryIncrement();
            DialogueSystemTrigger.TryStart(null);
        }

    }

    private void InsertIncrementOnDestroyParameters(IncrementOnDestroy QuestParam)
    {
        // Overwrites this component's settings, so each catch uses only the latest monster's
        // values.
        IncrementOnDestroy.variable = QuestParam.variable;
        IncrementOnDestroy.incrementOn = QuestParam.incrementOn;
        IncrementOnDestroy.min = QuestParam.min;
        IncrementOnDestroy.max = QuestParam.max;
        IncrementOnDestroy.alertMessage = QuestParam.alertMessage;
        IncrementOnDestroy.alertDuration = QuestParam.alertDuration;
        IncrementOnDestroy.condition = QuestParam.condition;
        IncrementOnDestroy.onIncrement = QuestParam.onIncrement;
    }

    private void InsertDialogueSystemTriggerParameters(DialogueSystemTrigger QuestSystem)
    {
        // Only the condition is copied; the trigger's other settings stay as set in the scene.
        DialogueSystemTrigger.condition = QuestSystem.condition;
    }
}
