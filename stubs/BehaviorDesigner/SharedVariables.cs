// Stand-in for Behavior Designer's shared variables: a SharedVariable holds a Value that several
// tasks can read and write when they hold the same instance; a plain value converts to a new one
// (SharedFloat speed = 10). A task's shared-variable fields left null get an empty one when its tree
// starts, as Behavior Designer's serialization gives every such field an instance.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable { }

    public abstract class SharedVariable<T> : SharedVariable
    {
        public T Value { get; set; }
    }

    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value) => new SharedFloat { Value = value };
    }

    public class SharedGameObject : SharedVariable<GameObject>
    {
        public static implicit operator SharedGameObject(GameObject value) => new SharedGameObject { Value = value };
    }

    public class SharedVector3 : SharedVariable<Vector3>
    {
        public static implicit operator SharedVector3(Vector3 value) => new SharedVector3 { Value = value };
    }
}
