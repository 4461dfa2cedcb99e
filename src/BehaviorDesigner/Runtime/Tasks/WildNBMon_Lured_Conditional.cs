/*
 * Succeeds when WildNBMonParam holds a decoy item and copies that item into the shared Item for
 * later tasks. While the NBMon is on alert, the task fails and leaves Item untouched.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{

    [TaskCategory("Wild NBMon Tasks")]
    public class WildNBMon_Lured_Conditional : Conditional
    {
        private WildNBMonParam param;

        public SharedGameObject Item;

        public override void OnAwake()
        {
            param = GetComponent<WildNBMonParam>();

        }

        public override TaskStatus OnUpdate()
        {
            if (param.onAlert)
            {
                return TaskStatus.Failure;
            }

            if (param.decoyItem != null)
            {
                Item.Value = param.decoyItem;
                return TaskStatus.Success;
            }
            else
            {
                // Item is cleared so later tasks do not act on a decoy that is gone.
                Item.Value = null;
                return TaskStatus.Failure;
            }
        }

    }
}
