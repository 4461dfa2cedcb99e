using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Moves this agent along a path to target; when no complete path exists and the player stands on
/// the navmesh, it teleports to target every waitTime seconds.
/// </summary>
public class FollowPlayer : MonoBehaviour
{
    private float timer = 0.0f;
    private float waitTime = 2f;
    private float onMeshThreshold = 3;

    private bool move = false;
    bool shouldContinue = true;

    public Transform player;
    NavMeshAgent nav;
    Transform nbmon;

    public Transform target;

    void Start()
    {
        nbmon = transform;
        nav = GetComponent<NavMeshAgent>(); //Mengambil Agent Dari NBMon
    }

    bool isPlayerOnMesh()
    {
        NavMeshHit hit; //Hit di Navmesh

        // The sampled point must match the player's x and z and lie no more than 0.1 below the
        // player's y, so a nearby but different navmesh point within onMeshThreshold does not
        // count.
        return NavMesh.SamplePosition(player.position, out hit, onMeshThreshold, NavMesh.AllAreas) && //Mencari posisi yang sampling dari posisi player sekarang (Langkah 1)
            Mathf.Approximately(player.position.x, hit.position.x) && // Mencari ada gakah sampling untuk posisi dari X (Langkah 2)
            Mathf.Approximately(player.position.z, hit.position.z) && // Mencari ada gakah sampling untuk posisi dari Z (Langkah 2)
            player.position.y >= hit.position.y - 0.1f; // Hasil sampling posisi player Y lebih besar dari Hit - 0.1 (Langkah 3)
        //Tiga Langkah ini dilakukan untuk memastikan player tersebut di area Navmesh kalo true,
        //Jika tidak ada kesempatan di area navmesh maka menjadi tidak true.
    }

    void Update()
    {
        Debug.Log(shouldContinue);
        Debug.Log(nbmon.position);

        NavMeshPath thisPath = new NavMeshPath(); //Path dari Navmesh

        //Checks if can follow player
        if (nav.CalculatePath(target.position, thisPath) == true && //Check sama transform target dan path
            thisPath.status == NavMeshPathStatus.PathComplete && //Check apakah navmesh path line selesai
            shouldContinue == true) //Check apakah bisa continue
        {
            nav.SetPath(thisPath); //Jika betul dilakukan settingan Path untuk Navmesh
            Debug.Log("have path");
            return; // Kembalikan
        }

        if (isPlayerOnMesh())
        {
            Debug.Log("on mesh");
            timer += Time.deltaTime; //Timer naik untuk menunggu 2 detik terus terang iterasi nya
            if (timer > waitTime) //Ngasi penunggu 2 detik
            {
                // Subtracting keeps the leftover time, e.g. timer 2.1 becomes 0.1, so the next
                // teleport comes after about two more seconds rather than drifting later.
                timer -= waitTime;
                move = true;
                Debug.Log("waiting");
            }

            if (move)
            {

                nav.isStopped = true; //Nav di stop dulu
                shouldContinue = false; //Continue di matikan dulu

                Vector3 navtarget = new Vector3(target.position.x, target.position.y, target.position.z); //Vector 3 di target, hasil mentarget nya
                NavMeshAgent agent = GetComponent<NavMeshAgent>();//Called Navmesh di nbmon
                // The agent is disabled before the position is set and enabled again afterwards,
                // so the move is a direct teleport rather than being handled by the agent.
                agent.enabled = false; //Navmesh di matikan, setelah gabisa dilakukan function state posisi
                nbmon.position = navtarget; // Posisi dari NBMon
                agent.enabled = true; //Dilakukan enable kembali untuk mendapat path nya kembali

                move = false; //Move di become false
                Debug.Log("set path"); //Logging
                shouldContinue = true; //Lanjutkan kembali
            }
        }
    }
}
