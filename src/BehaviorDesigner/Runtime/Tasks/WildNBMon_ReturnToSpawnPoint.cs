/*
 * Walks the NBMon back to where it stood when the tree awoke, but only if it has strayed more than
 * maxDistanceFromSpawn. A new stop distance between minDistance and maxDistance is drawn on each
 * start. When the NBMon is within range, no destination is set and OnUpdate fails at once.
 */
using UnityEngine;

using Pathfinding;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


namespace BehaviorDesigner.Runtime.Tasks
{

    [TaskCategory("Wild NBMon Tasks")]
    public class WildNBMon_ReturnToSpawnPoint : Action
    {
        [Tooltip("The speed of the agent")]
        public SharedFloat Speed = 10;

        [Tooltip("GameObject initial position")]
        public Vector3 initialPosition;

        [Tooltip("The minimum value of stop distance of agent from destination")]
        public float minDistance;

        [Tooltip("The minimum value of stop distance of agent from destination")]
        public float maxDistance;

        [Tooltip("The maximum distance from initiap position to gameobject")]
        public float maxDistanceFromSpawn = 10;

        private AIPath aIPath;

        private bool terminateBehavior = false;



        [Header("Animator Bool")]
        public int Action;
        [Header("This Object's Animator")]
        public Animator ThisObjectAnimator;
        public void SetAnimationParam()
        {
            ThisObjectAnimator.SetInteger("Action", Action);
        }

        public override void OnAwake()
        {
            // The spawn point is captured once, when the task awakes, and is not refreshed on
            // later starts.
            initialPosition = transform.position;
        }

        public override void OnStart()
        {
            aIPath = GetComponent<AIPath>();
            aIPath.maxSpeed = Speed.Value;
            // For example, with minDistance 1 and maxDistance 3, this stop distance might be 2.1.
            aIPath.endReachedDistance = Random.Range(minDistance, maxDistance);
            aIPath.canSearch = true;
            aIPath.canMove = true;

            // With maxDistanceFromSpawn 10, a position 12 away sends the NBMon home. A position 8
            // away leaves the destination unchanged.
            if (Vector3.Distance(initialPosition, transform.position) > maxDistanceFromSpawn)
            {
                aIPath.destination = initialPosition;

            }

            if (ThisObjectAnimator != null)
            {
                SetAnimationParam();
            }
        }

        public override TaskStatus OnUpdate()
        {
            // Any destination other than the spawn point fails the task, including one left over
            // from an earlier task.
            if (aIPath.destination != initialPosition)
            {
                return TaskStatus.Failure;
            }
            else if (aIPath.reachedDestination)
            {
                // The destination is parked at infinity, which keeps the next OnUpdate on the
                // Failure branch until a new start sets the spawn point again.
                aIPath.destination = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
                return TaskStatus.Success;
            }
            else
            {

                return TaskStatus.Running;
            }

        }





    }
}
