/*
 * Polls each frame for a direct child named "Generated Foots Origin" and, once it appears, scales
 * it uniformly a single time. With ScaleSize 1.5 its local scale becomes (1.5, 1.5, 1.5). After
 * the reference is held the search stops, so later ScaleSize changes are not applied.
 */
using UnityEngine;

public class CyberKongOpsiveSkeletonScaler : MonoBehaviour
{
    public string GameObjectName = "Generated Foots Origin";
    public float ScaleSize = 1.5f;
    public GameObject GeneratedFootsOrigin;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(GeneratedFootsOrigin == null)
        {
            Transform FootsOriginTransform = gameObject.transform.Find("Generated Foots Origin");

            if(FootsOriginTransform != null)
            {
                GeneratedFootsOrigin = FootsOriginTransform.gameObject;
                GeneratedFootsOrigin.transform.localScale = new Vector3(ScaleSize, ScaleSize, ScaleSize);
            }
        }
        
    }
}
