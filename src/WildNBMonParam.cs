/*
 * Holds a wild NBMon's settings and runs its per-frame state outside battle. It switches off its
 * behaviour tree and battle collider once it is hit by a ball, turns it toward its target during
 * some animator actions, and counts down the ignore-player period. The effect methods spawn
 * charging, projectile, alert, ellipsis and caught particles. WildNBMonDestroy hands the capture
 * data to a new ball object before removing the monster. Every effect and the Update logic return
 * early on a battle model.
 */
using BehaviorDesigner.Runtime;
using Pathfinding;
using UnityEngine;

public class WildNBMonParam : MonoBehaviour
{
    [Header("TurnBased Component")]
    public bool isBattleModel;

    [Header("Capture Component")]
    public GameObject ReturnedNBMonTarget;
    public GameObject ball;
    /// <summary>
    /// Length in seconds of each ignorePlayer period; Update counts currentTimer down from this
    /// value.
    /// </summary>
    public float Timer = 10f; //for temporary

    [Header("Behavior Pathing Component")]
    public string pathName;
    public GameObject RunPath;


    [Header("Favorite Berry")]
    public string[] berryName;

    [Header("Behavior Conditional Component")]
    public GameObject decoyItem;
    /// <summary>
    /// Once true, Update disables the behaviour tree and battle collider, and WildNBMonDestroy
    /// spawns a capture ball.
    /// </summary>
    public bool isHitByBall;
    public bool onAlert, ignorePlayer, nbMonStunned;

    [Header("Item Data")]
    public Items ItemsThatCaptureThisNBMon;

    [Header("NBMon Mesh Renderer")]
    public SkinnedMeshRenderer ThisNBMonModel;
    public Animator animator;
    public SphereCollider battleCollider;

    [Header("NBMon Attack Component")]
    public GameObject ChargingParticle;
    public GameObject ProjectileAttack, AttackPosition;
    public float MonsterDamage;

    [Header("NbMon Particle GameObject and Position")]
    public GameObject ParticlePosition;
    public GameObject BallPosition, AlertParticle, EllipsisParticle,HitImpactParticle,CaughtParticle;

    private AIPath aI;
    [Header("Is WildNBMon Aggressive??")]
    public bool Aggressive;

    [Header("Capture Resistance Value (0-1)")]
    public float Resistance;

    [Header("Sound Effect Name")]
    public MusicManager musicManager;
    public string ChargingSFX;
    public string AttackSFX;

    [Header("Minimap Icon")]
    public GameObject IconPrefab;

    private BehaviorTree tree;
    private float currentTimer;


    void Awake()
    {
        aI = GetComponent<AIPath>();
        tree = GetComponent<BehaviorTree>();
        // The ignore-player countdown starts full.
        currentTimer = Timer;
        // A blank pathName keeps whatever RunPath was assigned in the Inspector.
        if(string.IsNullOrWhiteSpace(pathName) == false)
        {
            RunPath = GameObject.Find(pathName);
        }

    }

    private void Start()
    {
        // Needs an active object named "Music Manager" with a MusicManager component, or this line
        // throws.
        musicManager = GameObject.Find("Music Manager").GetComponent<MusicManager>();
        if(isBattleModel == false)
        {
            // The icon is parented so it moves with the monster and is destroyed with it.
            GameObject Icon = Instantiate(IconPrefab, this.transform.position, Quaternion.identity);
            Icon.transform.SetParent(this.transform);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(isBattleModel == true)
        {
            return;
        }

        // Action 5 is treated like a ball hit: AI and the battle collider switch off.
        if(isHitByBall == true || animator.GetInteger("Action") == 5)
        {
            tree.enabled= false;
            battleCollider.enabled = false;
        }

        if(animator.GetInteger("Action") == 6 || animator.GetInteger("Action") == 7)
        {
            // Copying this object's own height makes LookAt turn only around the vertical axis;
            // ReturnedNBMonTarget must be set while Action is 6 or 7.
            Vector3 lookPosition = this.ReturnedNBMonTarget.transform.position;
            lookPosition.y = this.transform.position.y;
            this.transform.LookAt(lookPosition);
        }

        if(ignorePlayer == true)
        {
            // Once the countdown passes zero, ignorePlayer is cleared and the timer refilled for
            // the next time it is set.
            if (currentTimer <= 0f)
            {
                ignorePlayer = false;
                currentTimer = Timer;

            }
            currentTimer -= Time.deltaTime;
        }


    }

    public void checkDecoyName()
    {
        foreach (string name in berryName)
        {
            // Exact, case-sensitive match on the decoy object's name; an empty berryName list
            // always clears decoyItem.
            if (name == decoyItem.name)
            {
                Debug.Log(decoyItem.name + " found as favorite");
                return;
            }
        }
        // Clearing the link tells the decoy item that this monster did not accept it.
        decoyItem = null;
    }

    public void WildNBMonChargingParticle()
    {
        if(isBattleModel == true)
        {
            return;
        }
        else
        {
            GameObject particle = Instantiate(ChargingParticle, AttackPosition.transform.position, Quaternion.identity);
            // The fixed name is how WildNBMonRangedAttack finds this particle again under
            // AttackPosition.
            particle.name = "Particle";
            particle.transform.parent = AttackPosition.transform;
            if (musicManager != null)
            {
                musicManager.PlaySFX(ChargingSFX, AttackPosition.transform.position);
            }
            // After 1.5 s the particle is gone, so WildNBMonRangedAttack must run before then or
            // its lookup fails.
            Destroy(particle, 1.5f);
        }
    }

    public void WildNBMonRangedAttack()
    {
        if(isBattleModel == true)
        {
            return;
        }
        else
        {
            // Removes the charging particle before firing.
            Destroy(AttackPosition.transform.Find("Particle").gameObject);
            // The projectile takes the monster's facing and receives its target and damage before
            // its own Start runs.
            GameObject projectile = Instantiate(ProjectileAttack, AttackPosition.transform.position, this.transform.rotation);
            projectile.GetComponent<WildNBMonProjectileScript>().Target = this.ReturnedNBMonTarget;
            projectile.GetComponent<WildNBMonProjectileScript>().ProjectileDamage = this.MonsterDamage;
            if (musicManager != null)
            {
                musicManager.PlaySFX(AttackSFX, AttackPosition.transform.position);
            }
        }
    }

    public void WildNBMonGotCaughtParticle()
    {
        if(isBattleModel == true)
        {
            return;
        }
        else
        {
            GameObject particle = Instantiate(CaughtParticle, BallPosition.transform.position, Quaternion.identity);
        }
    }

    public void WildNBMonOnAlertParticle()
    {
        if(isBattleModel == true)
        {
            return;
        }
        else
        {
            GameObject particle = Instantiate(AlertParticle, ParticlePosition.transform.position, Quaternion.identity);
            // Parented so the marker moves with the monster.
            particle.transform.parent = ParticlePosition.transform;
        }
    }

    public void WildNBMonEllipsisParticle()
    {
        if(isBattleModel == true)
        {
            return;
        }
        else
        {
            GameObject particle = Instantiate(EllipsisParticle, ParticlePosition.transform.position, Quaternion.identity);
            particle.transform.parent = ParticlePosition.transform;
        }

    }

    public void WildNBMonDestroy()
    {
        if(isBattleModel == true)
        {
            return;
        }
        else
        {
            if (isHitByBall == true)
            {
                // Fields set here are in place before the ball's Start reads them, because Start
                // runs after Instantiate returns.
                GameObject BallBehavior = Instantiate(ball, BallPosition.transform.position, Quaternion.identity);
                BallBehavior.GetComponent<WildNBMon_BallMonster>().CapturedNbMonName = this.gameObject.name;
                BallBehavior.GetComponent<WildNBMon_BallMonster>().CapturedItemData = ItemsThatCaptureThisNBMon;
                // Random.Range with ints excludes the upper bound, so for a team of 3 the index is
                // 0, 1 or 2; an empty teamList would throw.
                BallBehavior.GetComponent<WildNBMon_BallMonster>().CapturedNBMon = this.gameObject.GetComponent<TeamManager>().teamList[Random.Range(0, this.gameObject.GetComponent<TeamManager>().teamList.Count)];
                BallBehavior.GetComponent<WildNBMon_BallMonster>().DataID = this.gameObject.GetComponent<WildNBMonScript>().RandomBattleDataIndex;
                // The monster must have a parent; it becomes the spawner that a released monster
                // is put back under.
                BallBehavior.GetComponent<WildNBMon_BallMonster>().WhichSpawner = this.gameObject.transform.parent.gameObject;


            }
            // Runs whether or not a ball was spawned.
            Destroy(this.gameObject);
        }
    }

}
