// Stand-in for Behavior Designer's BehaviorTree component. The tree is scene data the host sets:
// Branches, each a sequence of tasks (new BehaviorTree.Branch(see, flee)).
// Each frame:
// - every Parallel branch runs on its own: it resumes at its running task, runs its tasks in order
//   while they succeed, stops the frame at a Running task, and starts over from its first task
//   the frame after it succeeds or fails;
// - the other branches form a selector in list order, like a Behavior Designer Selector of
//   Sequences with no conditional aborts: a branch left Running resumes at its running task
//   (earlier tasks are not checked again); when it fails, the branches after it are tried in the
//   same frame; with no running branch, branches are tried from the first. The first branch that
//   succeeds or keeps running ends the frame's pass; after a success or when all fail, the next
//   frame starts again from the first branch.
// A task succeeding moves on to the next task of its branch in the same frame. OnAwake runs for
// every task when the tree starts (and for a task added later, before it first runs); disabling
// the tree ends the running tasks (OnEnd) and calls OnBehaviorComplete on all of them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : MonoBehaviour
    {
        public class Branch
        {
            public Task[] Tasks;
            public bool Parallel;
            internal int current;

            public Branch(params Task[] tasks) { Tasks = tasks; }

            internal Task Running => current < Tasks.Length && Tasks[current].running ? Tasks[current] : null;
        }

        public List<Branch> Branches = new List<Branch>();
        Branch runningBranch;

        IEnumerable<Task> AllTasks() => Branches.SelectMany(b => b.Tasks).Where(t => t != null).Distinct().ToList();

        void Start()
        {
            foreach (var task in AllTasks()) Bind(task);
        }

        void Bind(Task task)
        {
            task.owner = this;
            foreach (var field in task.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(SharedVariable).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && field.GetValue(task) == null)
                    field.SetValue(task, System.Activator.CreateInstance(field.FieldType));
            task.OnAwake();
        }

        void Update()
        {
            foreach (var branch in Branches.Where(b => b.Parallel).ToList()) Run(branch);

            int next = 0;
            if (runningBranch != null)
            {
                var branch = runningBranch;
                runningBranch = null;
                var status = Run(branch);
                if (status == TaskStatus.Running) runningBranch = branch;
                if (status != TaskStatus.Failure) return;
                next = Branches.IndexOf(branch) + 1;
            }
            foreach (var branch in Branches.Skip(next).Where(b => !b.Parallel).ToList())
            {
                var status = Run(branch);
                if (status == TaskStatus.Running) runningBranch = branch;
                if (status != TaskStatus.Failure) return;
            }
        }

        TaskStatus Run(Branch branch)
        {
            while (branch.current < branch.Tasks.Length)
            {
                var task = branch.Tasks[branch.current];
                if (task.owner == null) Bind(task);
                if (!task.running)
                {
                    task.running = true;
                    task.OnStart();
                }
                var status = task.OnUpdate();
                if (status == TaskStatus.Running) return status;
                task.running = false;
                task.OnEnd();
                if (status == TaskStatus.Failure)
                {
                    branch.current = 0;
                    return status;
                }
                branch.current++;
            }
            branch.current = 0;
            return TaskStatus.Success;
        }

        void OnDisable()
        {
            foreach (var branch in Branches)
            {
                var task = branch.Running;
                branch.current = 0;
                if (task == null) continue;
                task.running = false;
                task.OnEnd();
            }
            runningBranch = null;
            if (started)
                foreach (var task in AllTasks()) task.OnBehaviorComplete();
        }

        void OnTriggerEnter(Collider other)
        {
            foreach (var branch in Branches.ToList()) branch.Running?.OnTriggerEnter(other);
        }
    }
}
