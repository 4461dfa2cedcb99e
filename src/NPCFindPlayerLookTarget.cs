/*
 * When this object starts without a parent, it attaches itself to the object tagged Player and
 * moves to the position of a same-type component found under the player.
 */
using UnityEngine;

public class NPCFindPlayerLookTarget : MonoBehaviour
{
    public GameObject Player;
    public GameObject ThatPlayerNPCLookTarget;
    
    void Start()
    {
        // An object that already has a parent is left where it is.
        if (transform.parent == null)
        {
            if (Player == null)
            {
                Player = GameObject.FindGameObjectWithTag("Player");
            }

            gameObject.transform.parent = Player.transform;

            if (ThatPlayerNPCLookTarget == null)
            {
                ThatPlayerNPCLookTarget =
                    GameObject.FindGameObjectWithTag("Player")
                        .GetComponentInChildren<NPCFindPlayerLookTarget>().gameObject;
            }


            transform.position = ThatPlayerNPCLookTarget.transform.position;
        }
    }

}
