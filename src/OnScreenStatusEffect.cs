/*
 * Rebuilds a monster's status-effect row from scratch on every update. It destroys each icon
 * already in the container, refreshes the data's effect list, then spawns one CCBoxStatusEffect
 * per entry. Each icon shows the counter and, when stacks exceed 1, an xN label. It uses the
 * database icon or a standard fallback, and shows a cancel layer when the database entry asks for
 * one.
 */
using System.Collections.Generic;
using UnityEngine;
public class OnScreenStatusEffect : MonoBehaviour
{
    public GameObject statusEffectPrefab;
    public GameObject statusEffectContainer;

    public GameObject monsterFaintContainer;

    public StatusEffectIconDatabase statusEffectIconDatabase;

    public List<GameObject> statusConditionList;

    public void UpdateStatusConditionCanvas(NBMonOnScreen monsterOnScreen)
    {
        var monsterData = monsterOnScreen.monsterBridge.ThisMonsterData();
        UpdateStatusConditionCanvasBasedOnData(monsterData);
    }

    public void UpdateStatusConditionCanvasBasedOnData(NBMonDataSave monsterData)
    {
        // Clearing happens before the null check, so a null list still leaves the row empty.
        EmptyCanvas();

        if(monsterData.statusEffectList == null)
        {
            return;
        }

        monsterData.RefreshStatusEffectList();

        foreach(var statusEffectCount in monsterData.statusEffectList)
        {
            SpawnStatusConditionPrefab(statusEffectCount);
        }
    }

    public void SpawnStatusConditionPrefab(NBMonProperties.StatusEffectCountGroup statusEffectGroup)
    {
        GameObject OnScreenSpawnedStatusEffectIconGameObject = UtilityCanvas.instances.SpawnCanvas(statusEffectPrefab, statusEffectContainer);

        var OnScreenSpawnedStatusEffectIcon = OnScreenSpawnedStatusEffectIconGameObject.GetComponent<CCBoxStatusEffect>();

        OnScreenSpawnedStatusEffectIcon.statusEffectCountGroup = statusEffectGroup;

        OnScreenSpawnedStatusEffectIcon.count.text = statusEffectGroup.counter.ToString();

        // A count of 3 stacks shows x3, while a single stack shows no label.
        if(statusEffectGroup.stacks > 1)
        {
            OnScreenSpawnedStatusEffectIcon.stack.text = "x" + statusEffectGroup.stacks.ToString();
        }
        else
        {
            OnScreenSpawnedStatusEffectIcon.stack.text = string.Empty;
        }


        // A null result means the effect has no database entry. The icon then falls back to
        // standardIcon, and the cancel layer stays off.
        StatusEffectIconDatabase.StatusConditionData iconData = statusEffectIconDatabase.FindStatusEffectIcon(statusEffectGroup.statusEffect);

        if (statusEffectIconDatabase.FindStatusEffectIcon(statusEffectGroup.statusEffect) != null)
        {
            OnScreenSpawnedStatusEffectIcon.icon.sprite = iconData.icon;
        }
        else
        {
            OnScreenSpawnedStatusEffectIcon.icon.sprite = statusEffectIconDatabase.standardIcon;
        }

        OnScreenSpawnedStatusEffectIcon.cancelLayer.SetActive(iconData != null && iconData.spawnCancelIcon);
    }

    public void EmptyCanvas()
    {
        // Unity's Destroy is deferred to the end of the frame, so icons removed here still count
        // as children until then.
        for (int i = statusEffectContainer.transform.childCount - 1; i >= 0; i--)
            Destroy(statusEffectContainer.transform.GetChild(i).gameObject);
    }
}
