/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class RealmNavigation : MonoBehaviour
{
    
    void Start()
    {
        
    }

    
    void Update()
    {
        
    }
}
