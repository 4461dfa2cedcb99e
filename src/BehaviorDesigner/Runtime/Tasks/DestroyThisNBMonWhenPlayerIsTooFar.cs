using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks
{

    /// <summary>
    /// Walks toward the player each tick and despawns this creature once the path distance reaches
    /// PlayerDistanceToMakeThisNBMonDespawn. It only ever returns Running.
    /// </summary>
    [TaskCategory("Wild NBMon Tasks")]
    public class DestroyThisNBMonWhenPlayerIsTooFar : Action
    {
        [Tooltip("The GameObject that the agent is seeking")]
        public SharedGameObject target;
        [Tooltip("If target is null then use the target position")]
        public SharedVector3 targetPosition;
        protected NavMeshAgent navMeshAgent;

        public float PlayerDistanceToMakeThisNBMonDespawn;
        public float PlayerCurrentDistance;
        public override void OnAwake()
        {
            navMeshAgent = GetComponent<NavMeshAgent>();
            target = GameObject.FindGameObjectWithTag("Player");
        }


        void Start()
        {
            navMeshAgent = GetComponent<NavMeshAgent>();
            target = GameObject.FindGameObjectWithTag("Player");
            SetDestination(Target());
        }

        private bool SetDestination(Vector3 destination)
        {
            navMeshAgent.isStopped = false;
            return navMeshAgent.SetDestination(destination);
        }

        private Vector3 Target()
        {
            if (target.Value != null)
            {
                return target.Value.transform.position;
            }

            return targetPosition.Value;
        }

        public override TaskStatus OnUpdate()
        {
            SetDestination(Target());
            // This is path length, not straight-line distance, so a nearby player behind a long
            // detour can still trigger despawn. With a threshold of 50, a remaining 52 despawns.
            // While a path is still being computed the distance is unknown or stale, so nothing is
            // decided on it.
            PlayerCurrentDistance = navMeshAgent.remainingDistance;
            if (!navMeshAgent.pathPending && navMeshAgent.remainingDistance >= PlayerDistanceToMakeThisNBMonDespawn)
            {
                // Requires a WildNBMonScript on the same object.
                DestroyThisObject();
            }

            return TaskStatus.Running;
        }

        private void DestroyThisObject()
        {
            gameObject.GetComponent<WildNBMonScript>().DestroyThisObject();
        }
    }
}
