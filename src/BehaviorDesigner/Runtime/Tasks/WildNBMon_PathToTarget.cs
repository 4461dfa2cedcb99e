/*
 * Sends AIPath, with automatic searching on, to the position of WildNBMonParam.RunPath. The task
 * keeps onAlert set while it runs. On arrival it parks the destination at infinity, clears onAlert
 * and stops movement.
 */
using UnityEngine;

using Pathfinding;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{

    [TaskCategory("Wild NBMon Tasks")]
    [TaskIcon("Assets/Behavior Designer Tutorials/Tasks/Editor/{SkinColor}SeekIcon.png")]
    public class WildNBMon_PathToTarget : Action
    {
        [Tooltip("The speed of the agent")]
        public float Speed = 10;

        [Tooltip("The stopping distance from target position")]
        public float stoppingDistance = 0.2f;
        [Tooltip("Target the agent want to chase")]
        public GameObject Target;


        private WildNBMonParam param;
        private AIPath aIPath;


        public override void OnStart()
        {
            param = GetComponent<WildNBMonParam>();
            aIPath = GetComponent<AIPath>();
            // The inspector value is overwritten by param.RunPath, and its position is read only
            // once. If that object moves afterward, the destination does not follow it.
            Target = param.RunPath;
            aIPath.destination = Target.transform.position;
            aIPath.canSearch = true;
            aIPath.canMove = true;
            aIPath.maxSpeed = Speed;
            aIPath.endReachedDistance = stoppingDistance;
            param.onAlert = true;
        }

        public override TaskStatus OnUpdate()
        {
            if (aIPath.reachedDestination)
            {
                // The destination is parked at infinity and movement is turned off, so the agent
                // idles until another task sets a destination.
                aIPath.destination = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
                param.onAlert = false;
                aIPath.canMove = false;
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Running;
            }
        }

    }
}
