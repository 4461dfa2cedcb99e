using UnityEngine;

/// <summary>
/// Holds the volume settings and the wild-music toggle as plain Inspector fields.
/// </summary>
public class BGMSFXVolumeData : MonoBehaviour
{
    [Header("Volume Data")]
    public float BGMVolumeData;
    public float SFXVolumeData;

    [Header("Disable Music Changing From Wild NBMon")]
    public bool WildNBMonMusic;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
