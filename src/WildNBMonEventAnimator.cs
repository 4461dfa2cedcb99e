/*
 * Forwards each call unchanged to the same-named method on the assigned WildNBMonParam, so a
 * component on another object can trigger those effects; param must be assigned, or every call
 * throws.
 */
using UnityEngine;

public class WildNBMonEventAnimator : MonoBehaviour
{
    public WildNBMonParam param;
    public void WildNBMonChargingParticle()
    {
        param.WildNBMonChargingParticle();
    }

    public void WildNBMonRangedAttack()
    {
        param.WildNBMonRangedAttack();
    }

    public void WildNBMonGotCaughtParticle()
    {
        param.WildNBMonGotCaughtParticle();
    }

    public void WildNBMonOnAlertParticle()
    {
        param.WildNBMonOnAlertParticle();
    }

    public void WildNBMonEllipsisParticle()
    {
        param.WildNBMonEllipsisParticle();
    }

    public void WildNBMonDestroy()
    {
        param.WildNBMonDestroy();
    }
}
