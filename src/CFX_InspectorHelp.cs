/*
 * Holds a title, help text, message type and lock flag as serialized fields.
 */
using UnityEngine;

public class CFX_InspectorHelp : MonoBehaviour {

    public bool Locked = false;
    public string Title;
    public string HelpText;
    public int MsgType = 0;

	/// <summary>
	/// Adds an "Unlock editing" entry to the component's context menu that clears Locked.
	/// </summary>
	[ContextMenu ("Unlock editing")]
    void Unlock() {
		Locked = false;
	}
}
