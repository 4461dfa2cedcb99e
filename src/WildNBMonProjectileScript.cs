/*
 * Moves a wild monster's projectile straight toward a point above Target and handles what its
 * removal does. A collision destroys it; OnDestroy then spawns an impact effect scaled to 3 and,
 * if a Player-tagged object was hit, sends ProjectileDamage to its CharacterHealth and plays a hit
 * sound.
 */
using Opsive.UltimateCharacterController.Traits;
using PlayFab.EconomyModels;
using TMPro;
using UnityEngine;

public class WildNBMonProjectileScript : MonoBehaviour
{
    public GameObject Target;
    public GameObject ImpactParticle;
    public float travelSpeed;
    public float ProjectileDamage;

    CharacterHealth TargetHealth;


    // Start is called before the first frame update
    void Start()
    {
        Vector3 FocusPoint = new Vector3(Target.transform.position.x, Target.transform.position.y + 2, Target.transform.position.z);
        this.transform.LookAt(FocusPoint);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(new Vector3(0, 0, travelSpeed) * Time.deltaTime);
        // OnDestroy also runs for this timed removal, so a shot that hits nothing still shows its
        // impact effect.
        Destroy(gameObject, 3);
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Player")
        {
            TargetHealth = other.gameObject.GetComponent<CharacterHealth>();
            Destroy(gameObject);
        }
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        var ImpactEffect = Instantiate(ImpactParticle, transform.position, Quaternion.identity);
        ImpactEffect.transform.localScale = new Vector3(3, 3, 3);

        if (TargetHealth != null)
        {
            TargetHealth.OnHitMonster(ProjectileDamage);

            if (TargetHealth.GetComponent<PlayerVoiceManager>())
            {
                // Integer Random.Range excludes its maximum, so the clip name gets 1 or 2
                // appended.
                TargetHealth.GetComponent<PlayerVoiceManager>().PlayPlayerSFX(TargetHealth.GetComponent<PlayerVoiceManager>().PlayerGetHit + Random.Range(1,3).ToString());
            }
        }
    }



}
