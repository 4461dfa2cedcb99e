/*
 * Applies inspector-set cursor visibility and lock mode once at start when triggerOnStart is set;
 * unlocked means free movement, otherwise the cursor is locked.
 */
using UnityEngine;

public class UtilityCursor : MonoBehaviour
{
    [SerializeField] private bool cursorVisible;
    [SerializeField] private bool cursorUnlocked;
    [SerializeField] private bool triggerOnStart;
    void Start()
    {
        if (triggerOnStart) {
            TriggerCursor();
        }
    }

    private void TriggerCursor() {
        Cursor.visible = cursorVisible;
        if (cursorUnlocked) {
            Cursor.lockState = CursorLockMode.None;
        }
        else {
            Cursor.lockState = CursorLockMode.Locked;
        }
        
    }
}
