/*
 * Steers a NavMeshAgent toward the object tagged "Player" and sets the destination again on every
 * update, so a moving player is followed. The task succeeds once the remaining path length drops
 * to arriveDistance. It fails as soon as PlayerParamForNBMon holds a TargetNBMon. OnAwake caches
 * the components, OnStart applies speed settings and looks up the player, OnUpdate runs the
 * checks, and OnEnd and OnBehaviorComplete halt the agent.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using System;
using UnityEngine.UI;
using TMPro;
using TheKiwiCoder;
using MoreMountains.Feedbacks;
using Pathfinding.Examples;
using Pathfinding;
using Pathfinding.ExampleScripts;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Player NBMon Tasks")]
    [TaskIcon("Assets/Behavior Designer Tutorials/Tasks/Editor/{SkinColor}SeekIcon.png")]
    public class PlayerNBMon_Seek_Player : Action
    {
        [Tooltip("The speed of the agent")]
        public SharedFloat speed = 10;
        [Tooltip("The angular speed of the agent")]
        public SharedFloat angularSpeed = 120;
        [Tooltip("The GameObject that the agent is seeking")]
        public SharedGameObject target;
        [Tooltip("If target is null then use the target position")]
        public SharedVector3 targetPosition;
        [Tooltip("The agent has arrived when the destination is less than the specified amount. This distance should be greater than or equal to the NavMeshAgent StoppingDistance.")]
        public SharedFloat arriveDistance = 0.2f;
        [Tooltip("Player NBMon's PlayerParamForNBMonScript")]
        public PlayerParamForNBMon PlayerParamForNBMon;
        protected NavMeshAgent navMeshAgent;

        public override void OnAwake()
        {
            navMeshAgent = GetComponent<NavMeshAgent>();
            PlayerParamForNBMon = GetComponent<PlayerParamForNBMon>();
        }

        public override void OnStart()
        {
            // OnAwake already fetched this component; fetching it again covers a null result from
            // that earlier call.
            if (PlayerParamForNBMon == null)
            {
                PlayerParamForNBMon = GetComponent<PlayerParamForNBMon>();
            }

            navMeshAgent.speed = speed.Value;
            navMeshAgent.angularSpeed = angularSpeed.Value;
            // The player is looked up on every start, so the task follows whichever object carries
            // the Player tag at that moment. Target() falls back to targetPosition when the found
            // object is null.
            target = GameObject.FindGameObjectWithTag("Player");
            navMeshAgent.isStopped = false;
            SetDestination(Target());
        }

        public override TaskStatus OnUpdate()
        {
            // This check comes before the arrival check, so a chosen wild NBMon fails the task
            // even when the agent is already standing next to the player.
            if (PlayerParamForNBMon.TargetNBMon != null)
            {
                return TaskStatus.Failure;
            }

            if (HasArrived())
            {
                return TaskStatus.Success;
            }

            SetDestination(Target());

            return TaskStatus.Running;
        }

        private Vector3 Target()
        {
            if (target.Value != null)
            {
                return target.Value.transform.position;
            }

            return targetPosition.Value;
        }

        private bool SetDestination(Vector3 destination)
        {
            navMeshAgent.isStopped = false;
            return navMeshAgent.SetDestination(destination);
        }

        private bool HasArrived()
        {
            // A pending path counts as infinitely far, so a stale or unknown remainingDistance
            // never reports arrival. With arriveDistance 0.2, a resolved path with 0.15 left
            // returns true.
            var currentDistance = navMeshAgent.pathPending ? float.PositiveInfinity : navMeshAgent.remainingDistance;
            return currentDistance <= arriveDistance.Value;
        }

        private void Stop()
        {
            // isStopped is only set while a path exists.
            if (navMeshAgent.hasPath)
            {
                navMeshAgent.isStopped = true;
            }
        }

        /// <summary>
        /// Runs whether the task ended in success or failure, so the agent halts either way.
        /// </summary>
        public override void OnEnd()
        {
            Stop();
        }

        public override void OnBehaviorComplete()
        {
            Stop();
        }
    }
}
