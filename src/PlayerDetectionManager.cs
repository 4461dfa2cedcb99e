/*
 * Tracks wild monsters inside this object's trigger and drives the detection UI animators and
 * music from that list. Entering and leaving the trigger adds or removes colliders on the Enemy
 * layer tagged WildNBMon, and Danger is recomputed from their Aggressive flags. Each Update drops
 * destroyed entries. While any entries remain, it starts the detection music once if the option
 * allows it, holds the timer at MaxTimeOut, and sets the text and visibility animators. Once the
 * list is empty the timer counts down, and when it passes zero the previous track is restored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class PlayerDetectionManager : MonoBehaviour
{

    //Timeout
    public float MaxTimeOut = 3f;

    //UI GameObjects
    [Header("UI GameObject")]
    public GameObject VisibilityUI;
    public GameObject TextUI;

    //Detected Monster List
    [Header("Detected List")]
    public List<GameObject> DetectedMonster;

    //Music
    [Header("Detection Music")]
    public MusicManager musicManager;
    public LastMusicNamePrefab lastMusicNamePrefab;
    public string DetectedNBMonMusic;

    //Scriptable Object
    [Header("Option")]
    [FormerlySerializedAs("BGMSFSXVolumeData")]
    public BGMSFXVolumeData BGMSFXVolumeData;

    //Singleton
    [Header("Singleton")]
    public static PlayerDetectionManager instance;

    bool Danger;

    Animator VisibilityController;
    Animator TextController;

    //Music
    public bool NBMonDetected;
    public float timer;

    void Awake()
    {
        // The last Awake to run assigns the singleton.
        if(instance != this)
        {
            instance = this;
        }
    }

    void Start()
    {
        VisibilityController = VisibilityUI.GetComponent<Animator>();
        TextController = TextUI.GetComponent<Animator>();

        //FInd musicManager in scene if not found.
        if (MusicManager.instances != null)
        {
            // The name lookup runs only when a MusicManager singleton exists and no manager was
            // assigned.
            if (musicManager == null)
            {
                musicManager = GameObject.Find("Music Manager").GetComponent<MusicManager>();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        //Clear null value
        DetectedMonster.RemoveAll(GameObject => GameObject == null);

        if (DetectedMonster.Count > 0)
        {            
            if (NBMonDetected == false && BGMSFXVolumeData.WildNBMonMusic == true)
            {
                PlayDetectedMusic();
                NBMonDetected = true;
            }

            //Check if timer is max.
            if(timer != MaxTimeOut)
            {
                // Holding the timer full while monsters are present makes the countdown start from
                // MaxTimeOut after the last one leaves: with 3 seconds at 60 frames per second,
                // the music switches back about 180 frames later.
                timer = MaxTimeOut;
            }

            //Check if WildNBMon is near.
            IsNearby();

            // Danger is recomputed only on trigger enter and exit, not when entries are dropped as
            // destroyed.
            if (Danger == false)
            {
                VisibilityController.SetInteger("Action", 1);
            }
            else
            {
                VisibilityController.SetInteger("Action", 2);                
            }
        }
        else
        {            
            //Play's Music.
            if (NBMonDetected == true)
            {                
                //Counting down timer.
                timer -= Time.deltaTime;

                //Change music to last version.
                if (timer < 0)
                {                    
                    StopDetectedMusic();
                    NBMonDetected = false;
                }
            }

            VisibilityController.SetInteger("Action", 0);
            TextController.SetInteger("Action", 0);  
        }
    }

    private void PlayDetectedMusic()
    {
        if (BGMSFXVolumeData.WildNBMonMusic)
        {
            musicManager.PlayMusic(DetectedNBMonMusic);
        }        
    }

    public void StopDetectedMusic()
    {        
        musicManager.PlayMusic(lastMusicNamePrefab.LastMusicName);               
        // Marks the restored track as current.
        lastMusicNamePrefab.CurrentMusicName = lastMusicNamePrefab.LastMusicName;
    }
    
    private void IsNearby()
    {
        // Walking backwards lets entries be removed without skipping the next one. The scan stops
        // at the first monster within 20 units counted from the end of the list, so the most
        // recently added nearby monster sets the text: 2 if aggressive, 1 if not, 0 when none is
        // that close. With monsters at 25 and 15 units, the one at 25 is passed over and the one
        // at 15 decides.
        for(int i = DetectedMonster.Count -1; i >= 0; i--)
        {
            if(DetectedMonster[i] != null)
            {
                float distance = Vector3.Distance(DetectedMonster[i].transform.position, this.transform.position);
                if (distance <= 20)
                {
                    if (DetectedMonster[i].GetComponent<WildNBMonParam>().Aggressive == true)
                    {
                        TextController.SetInteger("Action", 2);
                        return;
                    }
                    else
                    {
                        TextController.SetInteger("Action", 1);
                        return;
                    }
                }
            }
            else
            {
                DetectedMonster.Remove(DetectedMonster[i]);
            }
        } 
        
        TextController.SetInteger("Action", 0);
    }

    private void ContainAggressive()
    {
        foreach(GameObject monster in DetectedMonster)
        {
            if(monster.GetComponent<WildNBMonParam>().Aggressive == true)
            {
                this.Danger = true;
                return;
            }
        }
        this.Danger = false;
        return;
    }

    private void OnTriggerEnter(Collider other)
    {
        if ((other.gameObject.layer == LayerMask.NameToLayer("Enemy")) && (other.CompareTag("WildNBMon")))
        {
            DetectedMonster.Add(other.gameObject);
            ContainAggressive();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if ((other.gameObject.layer == LayerMask.NameToLayer("Enemy")) && (other.CompareTag("WildNBMon")))
        {
            DetectedMonster.Remove(other.gameObject);
            ContainAggressive();
        }
    }
}
