/*
 * Sets the animator's "Action" parameter, then returns Running until Timer seconds have passed.
 * The countdown tests >= 0, so a Timer of 0 runs for one tick and a negative Timer succeeds on the
 * first update.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Wild NBMon Tasks")]
    public class WildNBMon_Idle_Action : Action
    {
        [Header("Animator Bool")]
        public int Action;
        [Header("This Object's Animator")]
        public Animator ThisObjectAnimator;
        [Header("Animation Timer")]
        public float Timer;
        private float UsedTimer;

        public override void OnStart()
        {
            if (ThisObjectAnimator != null)
            {
                SetAnimationParam();
            }

            UsedTimer = Timer;
        }
        public void SetAnimationParam()
        {
            ThisObjectAnimator.SetInteger("Action", Action);
        }
        public override TaskStatus OnUpdate()
        {
            if (UsedTimer >= 0)
            {
                UsedTimer -= Time.deltaTime;

                return TaskStatus.Running;
            }
            else
                return TaskStatus.Success;
        }
    }
}
