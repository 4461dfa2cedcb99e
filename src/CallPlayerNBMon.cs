/*
 * Toggles a companion with N: one press spawns the prefab offset by (5, 0, 5) from this object,
 * the next destroys it.
 */
using UnityEngine;

public class CallPlayerNBMon : MonoBehaviour
{
    public GameObject PlayerNBMonPrefab;

    public GameObject SpawnedPlayerNBMon;

    private void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // After Destroy, Unity's null check on the field reports null, so the following press
        // spawns again.
        if (Input.GetKeyDown(KeyCode.N) && SpawnedPlayerNBMon == null)
        {
            SpawnedPlayerNBMon = Instantiate(PlayerNBMonPrefab, gameObject.transform.position + new Vector3(5, 0, 5), gameObject.transform.rotation);

            Debug.Log("Player's NBMon successfully summoned");
        }


        else if (Input.GetKeyDown(KeyCode.N) && SpawnedPlayerNBMon != null)
        {
            Destroy(SpawnedPlayerNBMon);

            Debug.Log("Player's NBMon successfully retrieved");
        }
    }
}
