// Stand-in for the Dialogue System for Unity's components (PixelCrushers.DialogueSystem):
// IncrementOnDestroy adds one to a Lua variable, DialogueSystemTrigger runs its Lua code, each when
// its Lua condition holds; the dialogue manager (DialogueSystemController) loads its database's
// variables into Lua with their initial values.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;

namespace PixelCrushers.DialogueSystem
{
    /// <summary>Lua expressions that must all be true.</summary>
    [Serializable]
    public class Condition
    {
        public string[] luaConditions = new string[0];

        internal bool IsTrue(Transform interactor)
        {
            foreach (var condition in luaConditions)
                if (!string.IsNullOrEmpty(condition) && !Lua.Run("return " + condition).isTrue) return false;
            return true;
        }
    }

    public class IncrementOnDestroy : MonoBehaviour
    {
        public enum IncrementOn { Destroy, Disable }

        public IncrementOn incrementOn = IncrementOn.Destroy;
        public string variable = string.Empty;
        public int min = 0;
        public int max = 100;
        public string alertMessage = string.Empty;
        public float alertDuration = 0;
        public Condition condition = new Condition();
        public UnityEvent onIncrement = new UnityEvent();

        void OnDisable()
        {
            if (incrementOn == IncrementOn.Disable) TryIncrement();
        }

        void OnDestroy()
        {
            if (incrementOn == IncrementOn.Destroy) TryIncrement();
        }

        /// <summary>Adds one to the variable, kept between min and max, if the condition holds.</summary>
        public void TryIncrement()
        {
            if (!condition.IsTrue(null)) return;
            DialogueLua.SetVariable(variable, Mathf.Clamp(DialogueLua.GetVariable(variable).asInt + 1, min, max));
            if (!string.IsNullOrEmpty(alertMessage)) Debug.Log("Dialogue System alert: " + alertMessage);
            onIncrement.Invoke();
        }
    }

    public class DialogueSystemTrigger : MonoBehaviour
    {
        public Condition condition = new Condition();
        public string luaCode = string.Empty;

        /// <summary>Runs the trigger's Lua code if the condition holds.</summary>
        public void TryStart(Transform actor)
        {
            if (!condition.IsTrue(actor)) return;
            if (!string.IsNullOrEmpty(luaCode)) Lua.Run(luaCode);
        }
    }

    public class DialogueSystemController : MonoBehaviour
    {
        public DialogueDatabase initialDatabase;

        /// <summary>Gives each of the database's variables its initial value; a variable already
        /// set (the manager of an earlier load keeps the game's values) stays as it is.</summary>
        void Awake()
        {
            foreach (var variable in initialDatabase.variables)
            {
                if (DialogueLua.GetVariable(variable.Name).AsString != "nil") continue;
                string initial = variable.fields.Find(f => f.title == "Initial Value")?.value ?? string.Empty;
                DialogueLua.SetVariable(variable.Name, variable.Type == FieldType.Boolean ? bool.Parse(initial)
                    : variable.Type == FieldType.Number ? float.Parse(initial, CultureInfo.InvariantCulture) : (object)initial);
            }
        }
    }
}
