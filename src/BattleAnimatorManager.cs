using System.Collections.Generic;
using UnityEngine;

public class BattleAnimatorManager : MonoBehaviour
{
    //The instance of the BattleAnimatorManager class. This is used to access the BattleAnimatorManager from other scripts.
    public static BattleAnimatorManager instance;

    // Values of the animator's Action parameter. The other calls pass raw numbers: 0 idle,
    // 2 fast attack, 6 victory, 7 special-attack casting, 11 jump; hit and death take 3 and 4.
    public enum AnimationType
    {
        Damaged = 3,
        Death = 4
    }

    void Awake()
    {
        instance = this; // Calling Self
    }

    /// <summary>
    /// This is a method that plays the animation of a monster.
    /// </summary>
    /// <param name="ThisMonsterAnimator">The animator of the monster.</param>
    /// <param name="ActionState">The action state of the monster.</param>
    /// <returns>void</returns>
    public void PlayNBMonAnimation(Animator ThisMonsterAnimator, int ActionState)
    {
        // Sets the integer parameter Action to ActionState when the animator has one; if not, the
        // call does nothing.
        List<AnimatorControllerParameter> ThisParameters = new List<AnimatorControllerParameter>();
        AnimatorControllerParameter getTriggerName = new AnimatorControllerParameter();

        // Unity's null check also catches a destroyed animator, so a monster removed mid-turn is
        // skipped.
        if (ThisMonsterAnimator == null)
        {
            return; //No need to Endure, this object has been reclaimed as spent data by the garbage collector 
        }

        foreach (AnimatorControllerParameter parameter in ThisMonsterAnimator.parameters)
        {
            ThisParameters.Add(parameter);
            if (parameter.name == "Action")
            {
                getTriggerName = parameter;
            }
        }

        // getTriggerName starts as a new parameter object that is not in the list, so this is true
        // only when a parameter named Action was found.
        if (ThisParameters.Contains(getTriggerName)) // True if contains getTriggerName
        {
            ThisMonsterAnimator.SetInteger(getTriggerName.name, ActionState);
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
