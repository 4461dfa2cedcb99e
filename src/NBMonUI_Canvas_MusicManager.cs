/*
 * Static access point to the scene's MusicManager: Awake stores this component in instance and
 * takes the MusicManager from the object tagged MusicManager.
 */
using UnityEngine;

public class NBMonUI_Canvas_MusicManager : MonoBehaviour
{
    public MusicManager ThisMusicManager;

    public static NBMonUI_Canvas_MusicManager instance;
    void Awake()
    {
        instance = this;
        ThisMusicManager = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>();
    }
    void Start()
    {
        
    }

    
    void Update()
    {

    }
}
