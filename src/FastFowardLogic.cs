/*
 * Toggles battle speed between normal and double by setting Time.timeScale, swapping the button
 * icon and showing or hiding the speed label.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Feedbacks;

public class FastFowardLogic : MonoBehaviour
{
    public Sprite NormalSpeedSprite;
    public Sprite FastFowardSprite;

    public Image ButtonIcon;
    public GameObject SpeedText;

    public void OnFastFowardButton()
    {
        // The comparison is exact: any other value, such as 0 or 2, sends the button back to
        // normal speed.
        if(Time.timeScale == 1)
        {
            ButtonIcon.sprite = FastFowardSprite;
            SpeedText.SetActive(true);
            Time.timeScale = 2f;
        }
        else
        {
            ButtonIcon.sprite = NormalSpeedSprite;
            SpeedText.SetActive(false);
            Time.timeScale = 1f;
        }
    }

    public void OnNormalSpeedButton()
    {
        ButtonIcon.sprite = NormalSpeedSprite;
        SpeedText.SetActive(false);
        Time.timeScale = 1;
        // Also hides this object after restoring normal speed.
        this.gameObject.SetActive(false);
    }

    void Start()
    {

    }

    void Update()
    {
    }
}
