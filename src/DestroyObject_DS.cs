/*
 * While enabled, exposes DestroyObjectInDialogue to Dialogue System Lua. It destroys the first
 * active object found with the given name and logs whether one was found.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;

public class DestroyObject_DS : MonoBehaviour
{
    private void OnEnable()
    {
        // The lambda with string.Empty only supplies the method signature to GetMethodInfo; it is
        // not run here.
        Lua.RegisterFunction("DestroyObjectInDialogue", this, SymbolExtensions.GetMethodInfo(() => DestroyObjectInDialogue(string.Empty)));
    }

    private void OnDisable()
    {
        Lua.UnregisterFunction("DestroyObjectInDialogue");
    }

    public void DestroyObjectInDialogue(string ObjectName)
    {
        GameObject DestroyedObject = GameObject.Find(ObjectName);
        if (DestroyedObject != null) 
        {
            Debug.Log(ObjectName + " has been destroyed");
            Destroy(DestroyedObject);
        }
        else
        {
            Debug.Log(ObjectName + " not found!");
        }
    }
}
