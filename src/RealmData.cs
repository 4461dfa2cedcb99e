/*
 * Holds one realm's globe rotation, video, texts and entry costs, which RealmManager and RealmUI
 * read; it can also turn the globe to its own rotation.
 */
using UnityEngine;
using UnityEngine.Video;

public class RealmData : MonoBehaviour
{
    public Vector3 globeRotation;
    public VideoClip videoClip;
    public string title;
    public string description;
    public string status;
    public string realmType = "Demo Realm";
    public string gateRank= "D Rank Gate";
    public string rewardList = "REC, RES, NBmon Eggs, D Tier Artifact, C Tier Artifacts";
    public int enterEnergyCost;
    public int enterRESCost;
    public int enterRECCost;

    public void RotateTheGlobeToOurPoisition()
    {
        GlobeRotate.instances.RotateGlobe(globeRotation);
    }
    
}
