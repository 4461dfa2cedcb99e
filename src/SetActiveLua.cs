/*
 * While enabled, registers SetActiveObject with Dialogue System Lua. The function finds an active
 * object by name and runs its SetActiveInstance switch.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;

public class SetActiveLua : MonoBehaviour
{
    private void OnEnable()
    {
        // The lambda only supplies the method signature for GetMethodInfo; it is not run here.
        Lua.RegisterFunction("SetActiveObject", this, SymbolExtensions.GetMethodInfo(() => SetActiveObject(string.Empty)));
    }

    private void OnDisable()
    {
        Lua.UnregisterFunction("SetActiveObject");
    }

    public void SetActiveObject(string ObjectName)
    {
        GameObject NewObjectToSetActiveState = GameObject.Find(ObjectName);
        if (NewObjectToSetActiveState != null) 
        {
            Debug.Log(ObjectName + " has been found, immediate set actives related objects");
            // The found object must carry SetActiveInstance. If no object is found, nothing
            // happens and nothing is logged.
            NewObjectToSetActiveState.GetComponent<SetActiveInstance>().SetActiveObject();
        }
    }
}
