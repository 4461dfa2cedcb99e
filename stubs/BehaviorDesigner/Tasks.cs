// Stand-in for Behavior Designer's task API (BehaviorDesigner.Runtime.Tasks): a Task (Action or
// Conditional) is plain data run by its BehaviorTree, which calls OnAwake once when the tree
// starts, OnStart when the task begins, OnUpdate each frame until it returns Success or Failure,
// then OnEnd; OnBehaviorComplete when the tree is disabled; OnTriggerEnter while the task runs.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TaskCategoryAttribute : Attribute { public TaskCategoryAttribute(string category) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TaskIconAttribute : Attribute { public TaskIconAttribute(string iconPath) { } }

    public abstract class Task
    {
        internal BehaviorTree owner;
        internal bool running;

        public GameObject gameObject => owner.gameObject;
        public Transform transform => owner.transform;

        protected T GetComponent<T>() => owner.GetComponent<T>();

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() => TaskStatus.Success;
        public virtual void OnEnd() { }
        public virtual void OnBehaviorComplete() { }
        public virtual void OnTriggerEnter(Collider other) { }
        public virtual void OnDrawGizmos() { }
    }

    public abstract class Action : Task { }

    public abstract class Conditional : Task { }
}
