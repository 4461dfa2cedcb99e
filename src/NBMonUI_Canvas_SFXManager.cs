/*
 * Plays a named sound effect through the shared MusicManager, at CameraPosition's position when
 * one is set and at the world origin otherwise.
 */
using UnityEngine;

public class NBMonUI_Canvas_SFXManager : MonoBehaviour
{
    public Transform CameraPosition;

    void Start()
    {
        
    }

    
    void Update()
    {
        
    }
    
    public void PlayThisSFX(string name)
    {
        if (CameraPosition != null)
        {
            NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX(name,CameraPosition.position);
        }
        else
        {
            NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX(name,Vector3.zero);
        }
    }
}
