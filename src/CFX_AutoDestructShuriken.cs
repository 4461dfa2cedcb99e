/*
 * Removes a finished particle effect, either by destroying its GameObject or, when OnlyDeactivate
 * is set, by deactivating it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	void OnEnable()
	{
		// Started on every enable, so a deactivated object that is enabled again gets a fresh
		// check.
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		while(ps != null)
		{
			yield return new WaitForSeconds(0.5f);
			// IsAlive(true) also counts child particle systems, so the object waits until every
			// nested emitter is finished.
			if(!ps.IsAlive(true))
			{
				if(OnlyDeactivate)
				{
					gameObject.SetActive(false);
				}
				else
					Destroy(gameObject);
				break;
			}
		}
	}
}
