/*
 * Plays the throw and impact sounds for a thrown object through the scene's MusicManager. Start
 * finds the "Music Manager" object and the Player-tagged object's PlayerVoiceManager. The throw
 * sound plays delayToThrow seconds later at the object's position. sfxImpact plays the impact
 * sound at wherever the object is when it is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class ThrowableSFX : MonoBehaviour
{
    public string SFXNameThrow = "Throw";

    public PlayerVoiceManager ThisPlayerVoiceManager;

    public float delayToThrow;

    /// <summary>
    /// Keeps values that were saved under the old field name MusicName.
    /// </summary>
    [FormerlySerializedAs("MusicName")]
    public string SFXNameImpact;
    
    MusicManager musicManager;
    // Start is called before the first frame update
    void Start()
    {
        musicManager = GameObject.Find("Music Manager").GetComponent<MusicManager>();
        
        ThisPlayerVoiceManager = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerVoiceManager>();




        // Without a music manager the throw sound is never scheduled, and sfxImpact also stays
        // silent.
        if(musicManager != null)
        {
            StartCoroutine(PlayThrowSFX());
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private IEnumerator PlayThrowSFX()
    {
        yield return new WaitForSeconds(delayToThrow);

        // The position is read after the delay, so the sound plays where the object has moved to
        // by then.
        musicManager.PlaySFX(SFXNameThrow, new Vector3(transform.position.x, transform.position.y, transform.position.z));

        if(ThisPlayerVoiceManager != null)
        {
        }
    }

    /// <summary>
    /// SFXNameImpact is the impact sound.
    /// </summary>
    public void sfxImpact()
    {
        Debug.Log("Collision hit");
        if (musicManager != null)
        {
            musicManager.PlaySFX(SFXNameImpact, new Vector3(transform.position.x, transform.position.y, transform.position.z));
        }
        
    }
}
