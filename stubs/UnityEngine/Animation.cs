// Stand-in for Unity's animation: an Animator records its parameter values (the parameters its
// controller declares are given by the host); nothing moves. The host may also declare the states
// of its controller that an int parameter selects: while that parameter holds the state's value the
// state's clip plays (once or looping; a final state, which has no transition out, plays to its end)
// and its animation events call the named methods on the scripts of the animator's object as the
// clip passes their times, as Unity's animation events do.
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

        public void SetInteger(string name, int value)
        {
            values[name] = value;
            // A final state is entered as its parameter takes its value, even when a later call of
            // the same frame sets another value.
            var final = states.FirstOrDefault(s => s.final && s.parameter == name && s.value == value);
            if (final != null && playing?.final != true)
            {
                playing = final;
                clipTime = 0;
            }
            if (states.Count > 0 && !animating.Contains(this))
            {
                animating.Add(this);
                EngineHost.Ticked -= Tick;
                EngineHost.Ticked += Tick;
            }
        }
        public int GetInteger(string name) => values.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && v is bool b && b;
        public void SetTrigger(string name) => values[name] = true;
        public bool IsTriggerSet(string name) => GetBool(name);

        /// <summary>The parameter values set so far, as the host prints them.</summary>
        public IReadOnlyDictionary<string, object> Values => values;

        class State
        {
            public string parameter;
            public int value;
            public float length;
            public bool loop;
            public bool final;
            public (float time, string function)[] events;
        }

        static readonly List<Animator> animating = new List<Animator>();
        List<State> states = new List<State>();
        State playing;
        float clipTime;

        /// <summary>The host declares a state of the controller, entered while parameter equals value,
        /// with its clip's length and animation events (time in seconds, method name).</summary>
        public void DeclareState(string parameter, int value, float length, bool loop, params (float time, string function)[] events)
            => states.Add(new State { parameter = parameter, value = value, length = length, loop = loop, events = events });

        /// <summary>A state with no transition out: entered as soon as the parameter is set to value,
        /// its clip then plays to the end whatever the parameter becomes.</summary>
        public void DeclareFinalState(string parameter, int value, float length, params (float time, string function)[] events)
            => states.Add(new State { parameter = parameter, value = value, length = length, final = true, events = events });

        static void Tick()
        {
            animating.RemoveAll(a => a.destroyed);
            foreach (var animator in animating.ToList()) animator.Advance();
        }

        void Advance()
        {
            if (!gameObject.inScene || !isActiveAndEnabled) return;
            var state = playing != null && playing.final ? playing : states.FirstOrDefault(s => GetInteger(s.parameter) == s.value);
            if (state != playing)
            {
                playing = state;
                clipTime = 0;
            }
            if (playing == null || !playing.loop && clipTime > playing.length) return;
            float from = clipTime;
            clipTime += Time.deltaTime;
            var due = playing.events.Where(e => e.time >= from && (e.time < clipTime || !playing.loop && e.time <= playing.length && clipTime > playing.length)).ToList();
            if (playing.loop && clipTime >= playing.length)
            {
                clipTime -= playing.length;
                due.AddRange(playing.events.Where(e => e.time < clipTime));
            }
            foreach (var e in due)
                if (!destroyed) EngineHost.SendMessageTo(gameObject, e.function, null);
        }
    }

    public class Animation : Behaviour
    {
        public string playing { get; private set; }
        public bool Play() { playing = name; return true; }
        public bool Play(string animation) { playing = animation; return true; }
    }
}
