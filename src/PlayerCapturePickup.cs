/*
 * Adds a captured monster to a team when the player collides with an object carrying
 * WildNBMon_BallMonster.
 */
using UnityEngine;

public class PlayerCapturePickup : MonoBehaviour
{
    public TeamManager thisPlayerInformation;
    public TeamManager stellaPlayerInformation;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Helo");
        if (collision.gameObject.GetComponent<WildNBMon_BallMonster>() != null)
        {
            Debug.Log("Wild NBMon Captured and TAKEN");
            // The player's team is filled first, then stellaPlayerInformation, and each holds at
            // most 4. Example: with 4 and 2 members, the capture goes to the second team, which
            // then has 3; with both at 4, the capture is dropped.
            if (thisPlayerInformation.teamList.Count < 4)
            {
                thisPlayerInformation.teamList.Add(collision.gameObject.GetComponent<WildNBMon_BallMonster>().CapturedNBMon);
            }
            else if(stellaPlayerInformation.teamList.Count < 4)
            {
                stellaPlayerInformation.teamList.Add(collision.gameObject.GetComponent<WildNBMon_BallMonster>().CapturedNBMon);
            }
            else
            {
                Debug.Log("This Player And Stella is full");
            }
        }
    }
}
