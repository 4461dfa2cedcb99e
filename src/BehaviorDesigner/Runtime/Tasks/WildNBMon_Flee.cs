/*
 * Runs the NBMon away from a threat position using the A* Pathfinding FleePath. The threat comes
 * from CanSeeObject's returnedObject or from Spooked's Target. OnStart configures AIPath, sets
 * param.onAlert and builds the path. OnUpdate steers toward the path's end point. On arrival it
 * drops the path, parks the destination at infinity, clears onAlert and stops movement.
 */
using UnityEngine;

using Pathfinding;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{

    [TaskCategory("Wild NBMon Tasks")]
    public class WildNBMon_Flee : Action
    {
        [Tooltip("The speed of the agent")]
        public SharedFloat Speed = 10;

        [Tooltip("The stopping distance from target position")]
        public SharedFloat StoppingDistance = 0.2f;

        [Tooltip("The target an agent want to detect")]
        public Vector3 Target;

        [Tooltip("The distance create by path")]
        public float Length = 5;

        [Tooltip("The trigger for agent to flee from target range from 0-1. If strength set to 0 the path will be Random instead of running away (atleast greater than viewDistance)")]
        public float Strength = 1.0f;

        [Tooltip("Variation in path lengths")]
        public int Spread = 4;

        [Header("Behavior Script Reference")]
        [Tooltip("Can See Object Script")]
        public WildNBMon_CanSeeObject canSeeObject;
        [Tooltip("Spooked Script")]
        public WildNBMon_Spooked spooked;


        [Header("Animator Bool")]
        public int Action;
        [Header("This Object's Animator")]
        public Animator ThisObjectAnimator;
        private WildNBMonParam param;
        private AIPath aIPath;
        private FleePath path;

        public void SetAnimationParam()
        {
            ThisObjectAnimator.SetInteger("Action", Action);
        }

        public override void OnStart()
        {
            param = GetComponent<WildNBMonParam>();
            aIPath = GetComponent<AIPath>();

            if (canSeeObject != null)
            {
                if (canSeeObject.returnedObject != null)
                    Target = canSeeObject.returnedObject.transform.position;
            }
            if (spooked != null)
            {
                // When a Spooked task is assigned, its Target replaces any position taken from
                // canSeeObject.
                Target = spooked.Target;
            }
            aIPath.maxSpeed = Speed.Value;
            aIPath.endReachedDistance = StoppingDistance.Value;
            aIPath.rotationSpeed = 360;
            aIPath.canMove = true;
            param.onAlert = true;

            // A zero vector means no threat. No path is built, and OnUpdate fails at once and
            // clears onAlert. A threat sitting exactly at the world origin is treated the same
            // way.
            if (Target != new Vector3(0, 0, 0))
            {
                generateFleePath();
            }

            if (ThisObjectAnimator != null)
            {
                SetAnimationParam();
            }

        }

        public override TaskStatus OnUpdate()
        {
            if (Target == new Vector3(0, 0, 0))
            {
                param.onAlert = false;
                return TaskStatus.Failure;
            }


            // path is only built when Target is nonzero, and the check above returns before this
            // line in the zero case.
            aIPath.destination = path.endPoint;



            if (aIPath.reachedDestination)
            {
                aIPath.SetPath(null);
                // The destination is parked at positive infinity and canMove is turned off, so the
                // agent idles until another task sets a destination.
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

        private void generateFleePath()
        {
            // Length is cast to int before it is multiplied. For example, 5.7 becomes 5 and then
            // 5000, because A* path costs are counted in thousandths of a world unit.
            path = FleePath.Construct(gameObject.transform.position, Target, (int)Length * 1000);
            path.aimStrength = Strength;
            path.spread = Spread * 1000;
            // Automatic searching is turned off so AIPath does not replace the flee path with its
            // own repaths toward destination.
            aIPath.canSearch = false;
            aIPath.SetPath(path);

        }
    }
}
