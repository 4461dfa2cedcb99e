/*
 * Succeeds while WildNBMonParam.ignorePlayer is set. CanSeeObject sets that flag after staring at
 * a crouching player, and nothing here clears it.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Wild NBMon Tasks")]
    public class WildNBMon_IgnorePlayer : Conditional
    {
        private WildNBMonParam param;

        public override void OnAwake()
        {
            param = GetComponent<WildNBMonParam>();
        }

        public override TaskStatus OnUpdate()
        {
            if (param.ignorePlayer)
                return TaskStatus.Success;
            else
                return TaskStatus.Failure;
        }
    }
}
