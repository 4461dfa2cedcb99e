/*
 * On enable, registers AddOne, which returns its argument plus one, as a Dialogue System Lua
 * function. It is removed on disable only when unregisterOnDisable is ticked.
 */
using UnityEngine;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

public class PlaySoundDM : MonoBehaviour
{
    [Tooltip("Typically leave unticked so temporary Dialogue Managers don't unregister your functions.")]
    public bool unregisterOnDisable = false;

    private void OnEnable()
    {
        Lua.RegisterFunction("AddOne", this, SymbolExtensions.GetMethodInfo(() => AddOne((double)0)));
    }

    private void OnDisable()
    {
        if (unregisterOnDisable)
        {
            Lua.UnregisterFunction("DebugLog");
            Lua.UnregisterFunction("AddOne");
        }
    }

    public void PlayMusic(string message)
    {
        Debug.Log(message);
    }

    public double AddOne(double value)
    {
        return value + 1;
    }
}
