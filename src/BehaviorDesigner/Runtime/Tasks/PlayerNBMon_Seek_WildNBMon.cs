/*
 * Moves a NavMeshAgent toward the wild NBMon stored in PlayerParamForNBMon.TargetNBMon and sets
 * the destination again on every update. The task fails as soon as that field is cleared. On
 * arrival it clears the field itself through RemoveTargetNBMon and then succeeds. Components are
 * cached in OnAwake, and the agent is halted in OnEnd and OnBehaviorComplete.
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
    public class PlayerNBMon_Seek_WildNBMon : Action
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
            if (PlayerParamForNBMon == null)
            {
                PlayerParamForNBMon = GetComponent<PlayerParamForNBMon>();
            }

            navMeshAgent.speed = speed.Value;
            navMeshAgent.angularSpeed = angularSpeed.Value;
            // The target is captured once per start. If TargetNBMon later points at a different
            // object, the agent keeps chasing the first one, while OnUpdate still tests the live
            // field.
            target = PlayerParamForNBMon.TargetNBMon;
            navMeshAgent.isStopped = false;
            SetDestination(Target());
        }

        public override TaskStatus OnUpdate()
        {
            // The live field is read on every update, so clearing it elsewhere ends the chase with
            // Failure.
            if (PlayerParamForNBMon.TargetNBMon == null)
            {
                return TaskStatus.Failure;
            }

            if (HasArrived())
            {
                // The target is cleared before Success is returned, so the failure check at the
                // top of OnUpdate will trip on any later run until a new target is set.
                PlayerParamForNBMon.RemoveTargetNBMon();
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
            // A pending path counts as infinitely far, so arrival is never judged on an unresolved
            // path. With arriveDistance 0.2, a remaining distance of 0.1 succeeds.
            var currentDistance = navMeshAgent.pathPending ? float.PositiveInfinity : navMeshAgent.remainingDistance;
            return currentDistance <= arriveDistance.Value;
        }

        private void Stop()
        {
            if (navMeshAgent.hasPath)
            {
                navMeshAgent.isStopped = true;
            }
        }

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
