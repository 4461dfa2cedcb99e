/*
 * Holds per-slot scene references for one side of the battlefield as parallel lists. It turns the
 * selection highlights into target monsters through each highlight's HighlightDetect.baseMonster.
 */
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using UnityEngine;
using UnityEngine.Serialization;

public class NBMonSpawnLocation : MonoBehaviour
{
    public List<GameObject> SpawnLocation;
    public List<GameObject> CanvasLabelLocation;
    [FormerlySerializedAs("CurrentTurnHighlighObject")] public List<GameObject> CurrentTurnHighlightObject;

    public List<GameObject> SelectHighlight;
    public List<GameObject> AttackPosition;
    
    public List<MMFeedbacks> NormalDamageFeedback;
    public List<MMFeedbacks> EffectiveDamageFeedback;
    public List<MMFeedbacks> IneffectiveDamageFeedback;
    public List<MMFeedbacks> HPDrainOrRecoveryFeedback;
    
    public List<MMFeedbacks> ENDrainOrRecoveryFeedback;
    public List<MMFeedbacks> EnergyDamageFeedback;
    
    /// <summary>
    /// One entry per highlight, in SelectHighlight order.
    /// </summary>
    public List<NBMonOnScreen> returnAllTarget()
    {
        var targets = new List<NBMonOnScreen>();
        foreach (var highlight in SelectHighlight)
        {
            targets.Add(highlight.GetComponent<HighlightDetect>().baseMonster);
        }

        return targets;
    }
    
    /// <summary>
    /// Wrapped in a one-element list, the list form that AddSkillInput takes.
    /// </summary>
    public List<NBMonOnScreen> returnOneTarget(int index)
    {
        return new List<NBMonOnScreen>()
        {
             SelectHighlight[index].GetComponent<HighlightDetect>().baseMonster
        };
    }

    /// <summary>
    /// Output one random monster from the selectable highlights.
    /// </summary>
    /// <returns></returns>
    public NBMonOnScreen returnOneRandomTarget()
    {
        // The int overload excludes the upper bound, so the index runs from 0 to Count-1. With no
        // highlights the index is 0 and the lookup throws.
        var randomIndex = Random.Range(0, SelectHighlight.Count);
        return SelectHighlight[randomIndex].GetComponent<HighlightDetect>().baseMonster;
    }
    
    /// <summary>
    /// Toggles only each highlight's graphic, not the highlight objects themselves.
    /// </summary>
    public void AllHighlight(bool show)
    {
        foreach (var highlight in SelectHighlight)
        {
            highlight.GetComponent<HighlightDetect>().graphic.SetActive(show);
        }
    }

    public void OnHighlight(bool show, int index)
    {
        SelectHighlight[index].GetComponent<HighlightDetect>().graphic.SetActive(show);
    }
}
