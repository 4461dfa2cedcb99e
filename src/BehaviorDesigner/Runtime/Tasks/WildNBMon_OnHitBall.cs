/*
 * Waits for param.isHitByBall, then stops movement and succeeds. Trigger hits set that flag: each
 * capture item is destroyed and spawns an impact effect. The flag is only set if the NBMon is not
 * immune, is not on alert, and its enabled battle script timer has not passed PreventBattleTime.
 * Distraction items stun the NBMon unless it is immune to stun. Components are read from
 * ParentObject, so this task's collider can sit on another object.
 */
using BehaviorDesigner.Runtime;
using Pathfinding;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Wild NBMon Tasks")]
    public class WildNBMon_OnHitBall : Action
    {
        [Tooltip("Parent GameObject")]
        public GameObject ParentObject;

        [Header("Boolean Variable")]
        public bool immuneCapture;
        public bool immuneStun;

        [Tooltip("Ball Impact Particle")]
        public GameObject ImpactParticle;
        [Tooltip("Spark Particle")]
        public GameObject SparkParticle;

        private WildNBMonParam param;
        private WildNBMonScript battleScript;
        private Animator anim;
        private AIPath ai;

        public override void OnStart()
        {
            // ParentObject must be assigned, because every component is fetched from it and not
            // from this object.
            param = ParentObject.GetComponent<WildNBMonParam>();
            battleScript = ParentObject.GetComponent<WildNBMonScript>();
            anim = ParentObject.GetComponent<Animator>();
            ai = ParentObject.GetComponent<AIPath>();
        }

        public override TaskStatus OnUpdate()
        {
            if (param.isHitByBall == false)
                return TaskStatus.Running;
            else
            {
                ai.canMove = false;
                return TaskStatus.Success;
            }
        }

        public override void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "NBMonCaptureItem")
            {
                // Unity's Destroy is deferred to the end of the frame, so other.transform and its
                // components can still be read below.
                Object.Destroy(other.gameObject);
                Object.Instantiate(ImpactParticle, other.transform.position, Quaternion.identity);

                if (immuneCapture) return;
                // The capturing item is recorded even if the capture is rejected by the checks
                // that follow.
                param.ItemsThatCaptureThisNBMon = other.GetComponent<ThrowableItemData>().ThisThrowableObjectItem;
                if (battleScript != null)
                {
                    // With PreventBattleTime 3 and Timer 4, the hit is ignored.
                    if (battleScript.enabled == true && battleScript.Timer > battleScript.PreventBattleTime) return;
                }
                if (param.onAlert) return;
                Object.Instantiate(SparkParticle, other.transform.position, Quaternion.identity);
                param.isHitByBall = true;
            }

            // This is a separate check, not an else branch.
            if (other.gameObject.tag == "NBMonDistractionItem")
            {
                Object.Destroy(other.gameObject);
                Object.Instantiate(ImpactParticle, other.transform.position, Quaternion.identity);
                if (immuneStun) return;
                param.nbMonStunned = true;
            }
        }

    }
}
