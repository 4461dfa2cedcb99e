// Stand-in for the Behavior Designer Movement Pack's A* Pathfinding Project Seek task: the agent's
// AIPath goes to the target object (or, without one, the target position) at speed, following it
// each tick, and the task succeeds once within arriveDistance; at the end the agent stops.
using Pathfinding;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Movement.AstarPathfindingProject
{
    public class Seek : Action
    {
        public SharedFloat speed = 10;
        public SharedFloat arriveDistance = 0.2f;
        public SharedGameObject target;
        public SharedVector3 targetPosition;
        AIPath agent;

        Vector3 Target() => target.Value != null ? target.Value.transform.position : targetPosition.Value;

        public override void OnStart()
        {
            agent = GetComponent<AIPath>();
            agent.maxSpeed = speed.Value;
            agent.endReachedDistance = arriveDistance.Value;
            agent.canSearch = true;
            agent.canMove = true;
            agent.destination = Target();
        }

        public override TaskStatus OnUpdate()
        {
            if (agent.reachedDestination) return TaskStatus.Success;
            agent.destination = Target();
            return TaskStatus.Running;
        }

        public override void OnEnd()
        {
            agent.canMove = false;
        }
    }
}
