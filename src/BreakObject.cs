/*
 * Takes damage through GetBulletDamage and, once health reaches zero or below, swaps itself for
 * the destroyed_ob prefab at the same pose.
 */
using UnityEngine;

public class BreakObject : MonoBehaviour {

	public float health = 0;
	public GameObject destroyed_ob;

	void OnCollisionEnter (Collision collision)
	{
		if (health > 0)
		{	
			// SendMessageUpwards reaches this object first, then its parents, so each collision
			// deals 40 here.
			transform.SendMessageUpwards ("GetBulletDamage", 40f, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void GetBulletDamage(float damage) {
		health -= damage;
		if (health <= 0) {
			Instantiate (destroyed_ob, transform.position, transform.rotation);
			Destroy (gameObject);
		}
	}
}
