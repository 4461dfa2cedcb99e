/*
 * While enabled, exposes PlayAnimationInDialogue to Dialogue System Lua so dialogue can fire an
 * Animator trigger by name. The lambda only gives GetMethodInfo the method signature and is never
 * run.
 */
using UnityEngine;
using UnityEngine.Serialization;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

public class PlayAnimation : MonoBehaviour
{
    [SerializeField]
    [FormerlySerializedAs("animatior")]
    private Animator animator;
    
    private void OnEnable()
    {
        Lua.RegisterFunction("PlayAnimationInDialogue", this, SymbolExtensions.GetMethodInfo( () => PlayAnimationInDialogue(string.Empty)));
    }

    private void OnDisable()
    {
        Lua.UnregisterFunction("PlayAnimationInDialogue");
    }
    
    public void PlayAnimationInDialogue(string condition)
    {
        animator.SetTrigger(condition);
    }
}
