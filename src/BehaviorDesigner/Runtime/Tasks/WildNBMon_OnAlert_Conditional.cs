/*
 * Succeeds while WildNBMonParam.onAlert is set and fails otherwise. The flee and path-to-target
 * tasks set and clear that flag.
 */
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Wild NBMon Tasks")]
    public class WildNBMon_OnAlert_Conditional : Conditional
    {
        private WildNBMonParam param;

        public override void OnAwake()
        {
            param = GetComponent<WildNBMonParam>();
        }

        public override TaskStatus OnUpdate()
        {
            if (param.onAlert)
                return TaskStatus.Success;
            else
                return TaskStatus.Failure;
        }
    }
}
