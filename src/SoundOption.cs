/*
 * Runs an options panel for music volume, sound-effect volume and a wild NBMon music toggle,
 * keeping all three values in a shared BGMSFXVolumeData object. On Start the stored values are
 * copied into the sliders and percentage labels and pushed to the MMSoundManager. After that,
 * SliderChange copies slider positions back into the data and reapplies them. Each frame the panel
 * retries finding the sound manager and runs a keyboard state machine: W and S move a highlight
 * between the two sliders and the toggle, A and D nudge the selected slider, Space flips the
 * toggle and Escape presses the close button.
 */
using MoreMountains.FeedbacksForThirdParty;
using MoreMountains.Tools;
using PlayFab;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SoundOption : MonoBehaviour
{
    [Header("BGM Volume")]
    public TextMeshProUGUI BGMVolumeText;
    public Slider BGMSlider;
    [Header("SFX Volume")]
    public TextMeshProUGUI SFXVolumeText;
    public Slider SFXSlider;
    [Header("Wild NBMon Music")]
    public Button WildNBMonMusicButton;
    public Image CheckImage;
    [Header("Music Manager")]
    public GameObject MMSoundManagerObject;
    public MMSoundManager ThisSoundManager;
    [Header("BGM/SFX Volume Data")]
    public BGMSFXVolumeData ThisVolumeData;
    /// <summary>
    /// Stays false until SetupSlider has loaded the stored values into the sliders, and until then
    /// SliderChange does nothing.
    /// </summary>
    private bool StartUp = false;
    [Header("keyboard Navigation")]
    public GameObject BGMSelected;
    public GameObject SFXSelected;
    public GameObject WildMonsterSelected;
    /// <summary>
    /// Current keyboard focus: null, BGMSlider, SFXSlider or WildNBMonMusicButton;
    /// KeyboardNavigation reacts only to these four states.
    /// </summary>
    public GameObject selectedWithKeyboard;
    public Button CloseButton;
    public NBMonUI_Canvas_SFXManager sfxmanager;
    void Start()
    {
        FindMMSoundManager();
        
        SetupSlider();
        SetupWildNBMonMusicModifier();

    }


    // Update is called once per frame
    void Update()
    {
        // Repeats the search each frame, so a sound manager created after this panel is still
        // picked up, though its volumes are set only on the next SetupVolume call.
        FindMMSoundManager();
        KeyboardNavigation();
    }

    public void FindMMSoundManager()
    {
        // Searches only while no object is cached, and ThisSoundManager is assigned only when the
        // search succeeds.
        if (MMSoundManagerObject == null)
        {
            // Finds nothing while no object named MMSoundManager exists in the scene.
            MMSoundManagerObject = GameObject.Find("MMSoundManager");
            if (MMSoundManagerObject != null)
            {
                ThisSoundManager = MMSoundManagerObject.GetComponent<MMSoundManager>();
            }
        }
    }

    public void SliderChange()
    {
        // If this ran before SetupSlider, the sliders' initial positions would overwrite the saved
        // volumes.
        if (StartUp == false)
        {
            return;
        }
        else
        {
            // Both sliders are read on every change, so moving one also rewrites the other's
            // stored value with its current position.
            ThisVolumeData.BGMVolumeData = BGMSlider.value;
            ThisVolumeData.SFXVolumeData = SFXSlider.value;
            SetupText();
            SetupVolume();
        }

    }

    public void SetupSlider()
    {
        // The labels read from ThisVolumeData, not from the sliders, so they are correct even
        // before the slider values are assigned.
        SetupText();
        BGMSlider.value = ThisVolumeData.BGMVolumeData;
        SFXSlider.value = ThisVolumeData.SFXVolumeData;
        SetupVolume();
        // Set last, so the slider assignments above cannot feed back through SliderChange.
        StartUp = true;

    }

    void SetupText()
    {
        // Turns a 0–1 fraction into a whole percentage, e.g. 0.456 × 100 = 45.6, shown as "46%".
        BGMVolumeText.text = (ThisVolumeData.BGMVolumeData * 100f).ToString("F0") + "%";
        SFXVolumeText.text = (ThisVolumeData.SFXVolumeData * 100f).ToString("F0") + "%";
    }

    public void SetupVolume()
    {
        // With no sound manager found yet, the call does nothing and the values stay only in
        // ThisVolumeData.
        if (ThisSoundManager != null)
        {
            ThisSoundManager.SetVolumeMusic(ThisVolumeData.BGMVolumeData);
            ThisSoundManager.SetVolumeSfx(ThisVolumeData.SFXVolumeData);
            // UI sounds share the SFX value; there is no separate UI setting.
            ThisSoundManager.SetVolumeUI(ThisVolumeData.SFXVolumeData);
        }

    }

    /// <summary>
    /// Shows the check mark exactly when WildNBMonMusic is true.
    /// </summary>
    void SetupWildNBMonMusicModifier()
    {
        if (ThisVolumeData.WildNBMonMusic == true)
        {
            CheckImage.gameObject.SetActive(true);
        }
        else
        {
            CheckImage.gameObject.SetActive(false);
        }
    }

    public void EnableDisableWildNBMonMusic()
    {
        if (ThisVolumeData.WildNBMonMusic == true)
        {
            ThisVolumeData.WildNBMonMusic = false;
        }
        else
        {
            ThisVolumeData.WildNBMonMusic = true;
        }
        // Refreshes the check mark right after the flag flips, so the image and the data stay in
        // step.
        SetupWildNBMonMusicModifier();
    }

    public void CloseOptionReset()
    {
        BGMSelected.SetActive(false);
        SFXSelected.SetActive(false);
        WildMonsterSelected.SetActive(false);
        // Clearing the focus means the next W or S press starts again at the BGM slider.
        selectedWithKeyboard = null;
    }

    public void KeyboardNavigation()
    {
        // With no focus, the first W or S press always selects the BGM slider, whichever key it
        // was.
        if(selectedWithKeyboard == null)
        {
            if(Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.S))
            {
                selectedWithKeyboard = BGMSlider.gameObject;
                BGMSelected.SetActive(true);
            }
        }
        else if(selectedWithKeyboard == BGMSlider.gameObject)
        {
            if(Input.GetKeyDown(KeyCode.D))
            {
                // The Slider clamps the result to its own range, so repeated presses stop at the
                // end; SliderChange then stores and applies it.
                BGMSlider.value=BGMSlider.value + 0.1f;
                SliderChange();
            }
            else if(Input.GetKeyDown(KeyCode.A))
            {
                BGMSlider.value = BGMSlider.value - 0.1f;
                SliderChange();
            }


            else if(Input.GetKeyDown(KeyCode.S))
            {
                selectedWithKeyboard = SFXSlider.gameObject;
                BGMSelected.SetActive(false);
                SFXSelected.SetActive(true);
            }
            else if(Input.GetKeyDown(KeyCode.W))
            {
                selectedWithKeyboard = WildNBMonMusicButton.gameObject;
                BGMSelected.SetActive(false);
                WildMonsterSelected.SetActive(true);
            }
            
        }

    else if(selectedWithKeyboard == SFXSlider.gameObject)
        {
            if(Input.GetKeyDown(KeyCode.D))
            {
                SFXSlider.value = SFXSlider.value + 0.1f;
                SliderChange();

            }
            else if(Input.GetKeyDown(KeyCode.A))
            {
                SFXSlider.value = SFXSlider.value - 0.1f;
                SliderChange();
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                selectedWithKeyboard = WildNBMonMusicButton.gameObject;
                SFXSelected.SetActive(false);
                WildMonsterSelected.SetActive(true);
            }
            else if (Input.GetKeyDown(KeyCode.W))
            {
                selectedWithKeyboard = BGMSlider.gameObject;
                SFXSelected.SetActive(false);
                BGMSelected.SetActive(true);
            }
        }
        else if (selectedWithKeyboard == WildNBMonMusicButton.gameObject)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                EnableDisableWildNBMonMusic();
            }
            else if(Input.GetKeyDown(KeyCode.S))
            {
                selectedWithKeyboard = BGMSlider.gameObject;
                WildMonsterSelected.SetActive(false);
                BGMSelected.SetActive(true);
            }
            else if(Input.GetKeyDown(KeyCode.W))
            {
                selectedWithKeyboard = SFXSlider.gameObject;
                // The else-if chain handles at most one key per frame for the focused control.
                SFXSelected.SetActive(true);
                WildMonsterSelected.SetActive(false);
            }
        }

        // Checked every frame whatever has focus, including when nothing is selected.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            CloseButton.onClick.Invoke();
        }

    }

}
