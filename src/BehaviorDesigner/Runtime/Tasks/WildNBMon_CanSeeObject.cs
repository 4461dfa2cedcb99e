/*
 * Tests every object tagged "Player" against a vertical band, a horizontal range, a view cone and
 * an occlusion linecast. A seen object is written to returnedObject and to
 * WildNBMonParam.ReturnedNBMonTarget. A seen player who is sneaking or dying counts as a failure.
 * When checkCrouching is on and the player crouches, the NBMon turns to face them and returns
 * Running until TimeDuration runs out; it then sets param.ignorePlayer, and later ticks return
 * Success. The task fails outright while param.onAlert is set, and it stops AIPath movement on
 * start.
 */
using Opsive.Shared.Events;
using UnityEngine;
using Lean.Pool;
using Pathfinding;
using Opsive.Shared.Inventory;
using EventHandler = UnityEngine.Events.UnityAction;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Opsive.UltimateCharacterController.Inventory;
using Opsive.Shared.Input;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Wild NBMon Tasks")]
    [TaskIcon("Assets/Behavior Designer Tutorials/Tasks/Editor/{SkinColor}CanSeeObjectIcon.png")]
    public class WildNBMon_CanSeeObject : Conditional
    {
        [Tooltip("The field of view angle of the agent (in degrees)")]
        public SharedFloat fieldOfViewAngle = 90;
        [Tooltip("The distance that the agent can see")]
        public SharedFloat viewDistance = 1000;
        [Tooltip("The height that the agent can see")]
        public SharedFloat viewHeight = 3;
        [Tooltip("Obstruction Layermask")]
        public LayerMask occlusionLayers;
        [Tooltip("The object that we are searching for")]
        public GameObject[] targetObject;

        [Tooltip("The object that is within sight")]
        public GameObject returnedObject;

        [Tooltip("Check Crouching Abilities")]
        public bool checkCrouching;

        /// <summary>
        /// Integer written to the animator's "Action" parameter when the task starts.
        /// </summary>
        [Header("Animator Bool")]
        public int Action;
        [Header("This Object's Animator")]
        public Animator ThisObjectAnimator;
        private WildNBMonParam param;
        private AIPath aIPath;
        private PlayerManagerPrefab playerManagerPrefab;
        /// <summary>
        /// The crouch stare lasts this many seconds. currentTime counts it down and is reset only
        /// in OnStart.
        /// </summary>
        private float TimeDuration = 5;
        private float currentTime;

        public void SetAnimationParam()
        {
            ThisObjectAnimator.SetInteger("Action", Action);
        }

        public override void OnStart()
        {
            param = GetComponent<WildNBMonParam>();
            aIPath = GetComponent<AIPath>();
            // The agent stands still while this task watches.
            aIPath.canMove = false;
            getPossibleTarget();
            if (ThisObjectAnimator != null)
            {
                SetAnimationParam();
            }

            currentTime = TimeDuration;
        }

        public override TaskStatus OnUpdate()
        {
            // While alert, which is set by the flee and path tasks, no sighting is reported.
            if (param.onAlert)
            {
                return TaskStatus.Failure;
            }

            // The first target that is seen decides the result, and any remaining targets are not
            // checked.
            foreach (var target in targetObject)
            {
                returnedObject = WithinSight(target);

                // This is written for every target checked. With several players, a miss on a
                // later one overwrites an earlier null until one is seen, and the line before the
                // final Failure clears it anyway.
                gameObject.GetComponent<WildNBMonParam>().ReturnedNBMonTarget = returnedObject;


                if (returnedObject != null)
                {
                    playerManagerPrefab = returnedObject.GetComponent<PlayerManagerPrefab>();
                    // Returns at once without checking any other targets.
                    if (SneakingOrDie()) return TaskStatus.Failure;





                    if (checkCrouching)
                        if (FindCrouchAbility())
                        {
                            // Once ignorePlayer is set, a crouching player yields Success straight
                            // away.
                            if (param.ignorePlayer) return TaskStatus.Success;

                            LookTarget();

                            // At 50 frames per second, deltaTime is 0.02, so 5 seconds take about
                            // 250 ticks. The tick that sets ignorePlayer still returns Running,
                            // and the next tick returns Success.
                            currentTime -= Time.deltaTime;

                            if (currentTime <= 0)
                            {

                                param.ignorePlayer = true;
                            }

                            return TaskStatus.Running;


                        }
                        else
                            return TaskStatus.Success;
                    else
                        return TaskStatus.Success;
                }

            }

            // No target was seen, so the shared target is cleared.
            gameObject.GetComponent<WildNBMonParam>().ReturnedNBMonTarget = null;
            return TaskStatus.Failure;
        }
        private bool SneakingOrDie()
        {
            var SneakCheck = playerManagerPrefab.characterController.GetAbility<Opsive.UltimateCharacterController.Character.Abilities.CheckSneaking>();
            var dieCheck = playerManagerPrefab.characterController.GetAbility<Opsive.UltimateCharacterController.Character.Abilities.Die>();

            if (SneakCheck.IsActive)
                return true;
            else if (dieCheck.IsActive)
                return true;

            return false;
        }
        private bool FindCrouchAbility()
        {

            var heightChange = playerManagerPrefab.characterController.GetAbilities<Opsive.UltimateCharacterController.Character.Abilities.HeightChange>();
            foreach (var ability in heightChange)
            {
                // Only the "CrouchThrowable" and "Crouch" states count. An active HeightChange
                // ability in any other state is ignored.
                if (ability.State == "CrouchThrowable")
                {
                    if (ability.IsActive)
                        return true;
                }
                else if (ability.State == "Crouch")
                {
                    if (ability.IsActive)
                        return true;
                }

            }
            return false;
        }

        private GameObject WithinSight(GameObject targetObject)
        {
            if (targetObject == null)
            {
                return null;
            }

            var direction = targetObject.transform.position - transform.position;
            // The band is symmetric. With viewHeight 3, a target 4 units above or below is
            // rejected before distance or angle are checked.
            if (direction.y < -viewHeight.Value || direction.y > viewHeight.Value)
            {
                return null;
            }
            // Y is flattened so that range and angle are measured on the horizontal plane. With
            // fieldOfViewAngle 90, the half-angle is 45, so a target 50 degrees off forward is
            // rejected.
            direction.y = 0;
            var angle = Vector3.Angle(direction, transform.forward);
            if (direction.magnitude <= viewDistance.Value && angle <= fieldOfViewAngle.Value * 0.5f)
            {
                if (LineOfSight(targetObject))
                    return targetObject;
            }

            return null;

        }

        private bool LineOfSight(GameObject Target)
        {
            var origin = transform.position;
            var targetPosition = Target.transform.position;
            var dir = targetPosition - origin;
            // The linecast runs between the two object pivots. Any collider on occlusionLayers
            // that lies between them blocks sight.
            if (Physics.Linecast(origin, targetPosition, occlusionLayers))
            {
                Debug.Log("Obstructed Layer");
                return false;
            }

            return true;
        }


        private void getPossibleTarget()
        {
            // The target array is rebuilt on every start and replaces whatever the inspector held.
            GameObject[] targetList = GameObject.FindGameObjectsWithTag("Player");
            targetObject = new GameObject[targetList.Length];
            for (int i = 0; i < targetList.Length; i++)
            {
                targetObject[i] = targetList[i];
            }
        }

        private void LookTarget()
        {
            // Y is matched to this object's height, so LookAt only turns it around the vertical
            // axis.
            Vector3 pos = returnedObject.transform.position;
            pos.y = transform.position.y;
            gameObject.transform.LookAt(pos);
        }
        public override void OnDrawGizmos()
        {
        }

    }
}
