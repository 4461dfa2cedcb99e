/*
 * When any collider enters the trigger and effPrefab is set, spawns that prefab, plays its
 * particle system, and removes the gem.
 */
using UnityEngine;

public class DownhillGem : MonoBehaviour {

	public ParticleSystem effect;
	public GameObject effPrefab;
	
	void OnTriggerEnter(Collider other)
	{	
		if(effPrefab){
			GameObject go = Instantiate(effPrefab,transform.position,Quaternion.identity);
			go.GetComponent<ParticleSystem>().Play();
			Destroy(gameObject);
			}
	}
}
