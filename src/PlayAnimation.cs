using UnityEngine;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

/// <summary>
/// Exposes an Animator trigger to dialogue Lua as PlayAnimationInDialogue.
/// </summary>
public class PlayAnimation : MonoBehaviour
{
    [SerializeField]
    private Animator animatior;
    
    private void OnEnable()
    {
        // The lambda only identifies the method to bind; PlayAnimationInDialogue is not invoked
        // here.
        Lua.RegisterFunction("PlayAnimationInDialogue", this, SymbolExtensions.GetMethodInfo( () => PlayAnimationInDialogue(string.Empty)));
    }

    private void OnDisable()
    {
        Lua.UnregisterFunction("PlayAnimationInDialogue");
    }
    
    public void PlayAnimationInDialogue(string condition)
    {
        animatior.SetTrigger(condition);
    }
}
