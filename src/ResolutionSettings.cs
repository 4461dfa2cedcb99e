/*
 * Fills a dropdown with the screen's distinct resolutions, applies the one picked, and keeps the
 * fullscreen toggle in step with the screen. Each option's index equals its index in resolutions,
 * which is how SetResolution maps a picked option back to a size.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ResolutionSettings : MonoBehaviour
{
    public Dropdown resDropdown;
    public Toggle toggleFullscreen;

    private Resolution[] resolutions;
    private int currentResolutionIdx;

    void Start()
    {
        getAvailableResolution();
    }

    public void ToggleFullscreen(bool isFullscreen)
    {
        Debug.Log("Fullscreen: " + isFullscreen);

        Screen.fullScreen = isFullscreen;
    }

    /// <summary>
    /// Expects an index from the dropdown, between 0 and resolutions.Length - 1; the current
    /// fullscreen mode is kept.
    /// </summary>
    public void SetResolution(int resIdx)
    {
        Resolution resolution = resolutions[resIdx];

        Debug.Log("Resolution: " + resolution.width + " x " + resolution.height);

        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

    void getAvailableResolution()
    {
        // Copying only width and height drops the refresh rate, so Distinct merges entries such as
        // 1920 x 1080 at 60 Hz and at 144 Hz into one option.
        resolutions = Screen.resolutions
            .Select(resolution => new Resolution { width = resolution.width, height = resolution.height}).Distinct().ToArray();

        resDropdown.ClearOptions();

        var options = new List<string>();
        for(int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height + " ";
            options.Add(option);

            // If the current screen size matches no entry, the index stays 0 and the first option
            // is shown.
            if (Screen.width == resolutions[i].width && Screen.height == resolutions[i].height)
            {
                currentResolutionIdx = i;
            }
        }

        resDropdown.AddOptions(options);
        resDropdown.value = currentResolutionIdx;
        resDropdown.RefreshShownValue();

        toggleFullscreen.isOn = Screen.fullScreen;
    }
}
