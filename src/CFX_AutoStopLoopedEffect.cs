using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
//Duration of the effect
	public float effectDuration = 2.5f;
	private float remainingDuration;

    /// <summary>
    /// Re-enabling restarts the countdown, so a pooled effect stops again.
    /// </summary>
    void OnEnable() {
        remainingDuration = effectDuration;
    }
	 
//Check if the lifetime has reached its limit
	void Update()
	{
        // Once remainingDuration reaches zero it stays there, so the stop runs once per enable.
        if (remainingDuration > 0)
        {
            remainingDuration -= Time.deltaTime;
            if (remainingDuration <= 0)
            {
                // Also stops child systems. Particles already emitted finish their lifetime.
                GetComponent<ParticleSystem>().Stop(true);
                
                //For rotating/translating particls demo, stop those rotations
                var translation = gameObject.GetComponent<CFX_Demo_Translate>();
                if(translation != null)
                {
                    translation.enabled = false;
                }
            }
        }
	}
}
