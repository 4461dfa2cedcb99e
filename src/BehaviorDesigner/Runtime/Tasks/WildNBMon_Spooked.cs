using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// Holds the point a wild monster was spooked from; WildNBMon_Flee runs away from it.
    /// </summary>
    [TaskCategory("Wild NBMon Tasks")]
    public class WildNBMon_Spooked : Conditional
    {
        [Tooltip("The point the agent was spooked from")]
        public Vector3 Target;
    }
}
