// Stand-in for the Dialogue System for Unity's Lua layer (PixelCrushers.DialogueSystem): one Lua
// environment run by MoonSharp, holding the registered C# functions, the Variable table and the
// quests' states in the Item table; DialogueLua and QuestLog read and write those same tables.
using System;
using System.Linq.Expressions;
using System.Reflection;
using MoonSharp.Interpreter;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class Lua
    {
        /// <summary>A value Lua handed back.</summary>
        public struct Result
        {
            readonly DynValue value;
            internal Result(DynValue value) { this.value = value; }
            public string AsString => value == null || value.IsNil() ? "nil" : value.ToPrintString();
            public int asInt => (int)(value?.CastToNumber() ?? 0);
            internal bool isTrue => value != null && value.CastToBool();
        }

        static Script environment;

        internal static Script Environment
        {
            get
            {
                if (environment == null)
                {
                    // MoonSharp takes the engine stand-in's UnityEngine types for Unity and prints the
                    // failure of its Unity resource loader on first use; that line is kept out of the log.
                    var output = Console.Out;
                    Console.SetOut(System.IO.TextWriter.Null);
                    try { environment = new Script(CoreModules.Preset_SoftSandbox); }
                    finally { Console.SetOut(output); }
                    environment.Options.DebugPrint = s => Debug.Log(s);
                    environment.Globals["Variable"] = new Table(environment);
                    environment.Globals["Item"] = environment.Globals["Quest"] = new Table(environment);
                    environment.Globals["CurrentQuestState"] = (Func<string, string>)QuestLog.CurrentQuestState;
                    environment.Globals["SetQuestState"] = (Action<string, string>)((quest, state)
                        => QuestLog.SetQuestState(quest, QuestLog.StringToState(state)));
                }
                return environment;
            }
        }

        internal static Table Table(string name) => Environment.Globals.Get(name).Table;

        /// <summary>Host surface: forgets every variable, quest state and registered function.</summary>
        public static void Reset() => environment = null;

        /// <summary>Makes method on target callable from Lua as functionName; Lua's arguments are
        /// converted to the method's parameter types. Lua carries only strings, numbers and
        /// booleans, so a call to a method with a parameter of another type (a Vector3) fails.</summary>
        public static void RegisterFunction(string functionName, object target, MethodInfo method)
        {
            var parameters = method.GetParameters();
            Environment.Globals[functionName] = new CallbackFunction((context, args) =>
            {
                var values = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    var type = parameters[i].ParameterType;
                    if (type != typeof(string) && type != typeof(object) && !type.IsPrimitive)
                        throw new ScriptRuntimeException(functionName + ": a Lua value cannot be passed as " + type.Name);
                    values[i] = i < args.Count && !args[i].IsNil() ? args[i].ToObject(parameters[i].ParameterType) : null;
                }
                return DynValue.FromObject(environment, method.Invoke(target, values));
            });
        }

        public static void UnregisterFunction(string functionName) => Environment.Globals.Remove(functionName);

        /// <summary>Runs a line of Lua; an error is logged and gives a nil result.</summary>
        public static Result Run(string luaCode)
        {
            try
            {
                return new Result(Environment.DoString(luaCode));
            }
            catch (Exception e)
            {
                Debug.LogError("Dialogue System: Lua code '" + luaCode + "' threw exception '" + e.GetBaseException().Message + "'");
                return new Result(DynValue.Nil);
            }
        }
    }

    public static class SymbolExtensions
    {
        /// <summary>The method called in the expression's body.</summary>
        public static MethodInfo GetMethodInfo(Expression<System.Action> expression)
            => ((MethodCallExpression)expression.Body).Method;
    }

    public static class DialogueLua
    {
        public static Lua.Result GetVariable(string variable) => new Lua.Result(Lua.Table("Variable").Get(StringToTableIndex(variable)));

        public static void SetVariable(string variable, object value)
            => Lua.Table("Variable").Set(StringToTableIndex(variable), DynValue.FromObject(Lua.Environment, value));

        /// <summary>Names are stored in Lua tables with spaces and punctuation as underscores.</summary>
        internal static string StringToTableIndex(string s)
        {
            var chars = (s ?? string.Empty).ToCharArray();
            for (int i = 0; i < chars.Length; i++) if (!char.IsLetterOrDigit(chars[i])) chars[i] = '_';
            return new string(chars);
        }
    }

    public enum QuestState { Unassigned, Active, Success, Failure, Abandoned, Grantable, ReturnToNPC }

    public static class QuestLog
    {
        public static QuestState GetQuestState(string questName) => StringToState(CurrentQuestState(questName));

        /// <summary>The state as Lua holds it: "unassigned", "active", "success", "returnToNPC"...</summary>
        public static string CurrentQuestState(string questName)
        {
            var quest = Lua.Table("Item").Get(DialogueLua.StringToTableIndex(questName));
            return quest.IsNil() ? "unassigned" : quest.Table.Get("State").CastToString() ?? "unassigned";
        }

        public static void SetQuestState(string questName, QuestState state)
        {
            var items = Lua.Table("Item");
            var index = DialogueLua.StringToTableIndex(questName);
            if (items.Get(index).IsNil()) items[index] = new Table(Lua.Environment);
            var quest = items.Get(index).Table;
            quest["Name"] = questName;
            quest["State"] = char.ToLowerInvariant(state.ToString()[0]) + state.ToString().Substring(1);
        }

        internal static QuestState StringToState(string state)
            => Enum.TryParse(state, true, out QuestState result) ? result : QuestState.Unassigned;
    }
}
