/*
 * Component that keeps a ball's throwable item data and a list of layer numbers, both set in the
 * Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class FeelThrowBallIsTrigger : MonoBehaviour
{
    public ThrowableItemData ThisBallItemData;
    public List<int> ForbiddenLayer;
    public void OnTriggerEnter(Collider other)
    {
    }

    void Start()
    {
        
    }

    
    void Update()
    {
        
    }
}
