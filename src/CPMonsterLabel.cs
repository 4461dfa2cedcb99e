/*
 * A plain holder linking a monster's on-screen label, its status-effect display and the icon
 * database.
 */
using UnityEngine;

public class CPMonsterLabel : MonoBehaviour
{
    [SerializeField] public OnScreenMonsterLabel onScreenMonsterLabel;

    [SerializeField] public OnScreenStatusEffect onScreenStatusEffect;

    public StatusEffectIconDatabase statusEffectIconDatabase;
}
