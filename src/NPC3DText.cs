/*
 * Shows an NPC's name on a 3D text mesh that turns to face the camera. When the player moves
 * farther than DistanceToDisappear from this object, it blanks the name and hides the optional
 * description object. If camera or player are not assigned, Start looks them up by tag.
 */
using UnityEngine;

public class NPC3DText : MonoBehaviour
{
    //SetUp
    public GameObject PlayerCamera;
    public GameObject PlayerObject;
    public GameObject NPC3DTextObject;
    public GameObject NPC3DDescriptionTextObject;

    //SetUp - NPC Name
    [Header("NPC Name")]
    public string NPCName;
    public TextMesh ThisNPC3DText;

    //Text When Far Away
    [Header("Distance")]
    public float DistanceToDisappear;
    void Start()
    {
        if (PlayerCamera == null)
        {
            PlayerCamera = GameObject.FindGameObjectWithTag("MainCamera");
        }
        if (PlayerObject == null)
        {
            PlayerObject = GameObject.FindGameObjectWithTag("Player");
        }
    }

    void Update()
    {
        if (PlayerCamera != null)
        {
            NPC3DTextObject.transform.LookAt(PlayerCamera.transform);
            // Distance is measured from this object's position, not the text object's.
            if (Vector3.Distance(PlayerObject.transform.position, transform.position) > DistanceToDisappear)
            {
                // Text is rewritten only on a change, so the description object toggles once per
                // crossing of the distance instead of every frame.
                if (ThisNPC3DText.text != string.Empty)
                {
						ThisNPC3DText.text = string.Empty;
						if (NPC3DDescriptionTextObject != null)
						{
								NPC3DDescriptionTextObject.SetActive(false);
						}
                }
            }
            else
            {
                if (ThisNPC3DText.text != NPCName)
                {
                    ThisNPC3DText.text = NPCName;
                    if (NPC3DDescriptionTextObject != null)
                    {
                        NPC3DDescriptionTextObject.SetActive(true);
                    }
                }
            }
        }
    }
}
