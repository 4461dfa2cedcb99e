// Stand-in for Unity's animation: an Animator records its parameter values (the parameters its
// controller declares are given by the host); nothing moves.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    public class RuntimeAnimatorController : Object { }
    public class Avatar : Object { }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    public class Animator : Behaviour
    {
        List<AnimatorControllerParameter> declared = new List<AnimatorControllerParameter>();
        Dictionary<string, object> values = new Dictionary<string, object>();

        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public AnimatorControllerParameter[] parameters => declared.ToArray();

        /// <summary>The host declares a parameter of the animator's controller.</summary>
        public void DeclareParameter(string name, AnimatorControllerParameterType type)
            => declared.Add(new AnimatorControllerParameter { name = name, type = type });

        public void SetInteger(string name, int value) => values[name] = value;
        public int GetInteger(string name) => values.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = true;
        public void ResetTrigger(string name) => values.Remove(name);
        public bool IsTriggerSet(string name) => GetBool(name);
    }

    public class Animation : Behaviour
    {
        public string playing { get; private set; }
        public bool Play() { playing = name; return true; }
        public bool Play(string animation) { playing = animation; return true; }
    }
}
