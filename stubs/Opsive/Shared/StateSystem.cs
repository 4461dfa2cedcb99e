// Stand-in for Opsive.Shared.StateSystem: presets and states are plain data the scripts hold, and
// StateManager records which named states are switched on for each character ("Swim",
// "Recharging", "DisableRoll"); no preset is applied.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Opsive.Shared.StateSystem
{
    public class Preset : ScriptableObject { }

    /// <summary>One entry of a component's state list; the stand-in copies the list whole.</summary>
    [Serializable]
    public class State { }

    public class StateBehavior : MonoBehaviour
    {
        public State[] States = new State[0];
    }

    public static class StateManager
    {
        static readonly Dictionary<GameObject, HashSet<string>> activeStates
            = new Dictionary<GameObject, HashSet<string>>(ReferenceEqualityComparer.Instance);

        public static void SetState(GameObject gameObject, string stateName, bool active)
        {
            if (!activeStates.TryGetValue(gameObject, out var states)) activeStates[gameObject] = states = new HashSet<string>();
            if (active) states.Add(stateName);
            else states.Remove(stateName);
        }
    }
}
