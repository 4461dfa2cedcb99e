/*
 * Keeps a minimap icon over its parent on the horizontal plane, then pulls it back inside a circle
 * around the minimap camera so icons of far objects sit at the minimap's edge. Update does the
 * following and LateUpdate does the clamping, so the clamp sees the position already moved this
 * frame.
 */
using UnityEngine;

public class MinimapIconClamping : MonoBehaviour
{
    public Transform MinimapTransform;
    public float MinimapRadius;

    Vector3 TempV3;

    // Start is called before the first frame update
    void Start()
    {
        // The camera must carry this tag when Start runs; the found transform replaces any
        // inspector value.
        MinimapTransform = GameObject.FindGameObjectWithTag("Minimap Camera").transform;
    }

    // Update is called once per frame
    void Update()
    {
        //FollowParent
        TempV3 = transform.parent.transform.position;
        // Only x and z follow the parent; the icon keeps its own height, and a parent must exist.
        TempV3.y = this.transform.position.y;

        transform.position = TempV3;

    }

    private void LateUpdate()
    {
        if (MinimapTransform == null)
        {
            return;
        }

        Vector3 MinimapTransformPos = MinimapTransform.transform.localPosition;
        MinimapTransformPos.y = MinimapTransformPos.y - 0.5f;

        // The distance is measured in 3D, so any height difference counts toward the radius.
        var dist = Vector3.Distance(transform.position, MinimapTransformPos);

        if (dist > MinimapRadius)
        {
            Vector3 fromOriginToObject = transform.position - MinimapTransformPos;

            // Scaling the offset by radius over distance keeps its direction: with MinimapRadius
            // 50 and dist 80 the offset shrinks to 5/8 and the icon lands 50 units out.
            fromOriginToObject *= MinimapRadius / dist;
            transform.position = MinimapTransformPos + fromOriginToObject;
        }
    }
}
