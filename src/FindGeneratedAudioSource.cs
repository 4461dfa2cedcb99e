using UnityEngine;

/// <summary>
/// Only holds an AudioSource object reference set in the Inspector.
/// </summary>
public class FindGeneratedAudioSource : MonoBehaviour
{
    public GameObject AudioSource;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
