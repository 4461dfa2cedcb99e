/*
 * Turns the globe object to a target Euler rotation with a DOTween tween over timeToRotate
 * seconds; the last enabled instance is reachable statically.
 */
using DG.Tweening;
using UnityEngine;

public class GlobeRotate : MonoBehaviour
{
    public static GlobeRotate instances;
    [SerializeField] private GameObject globeObject;
    [SerializeField] private float timeToRotate = 1f;
    [SerializeField] private float timeToTransform = 1f;
    
    private void OnEnable()
    {
        instances = this;
    }

    public void RotateGlobe(Vector3 newRotation)
    {
        globeObject.transform.DORotate(newRotation, timeToRotate, RotateMode.Fast);
    }
}
