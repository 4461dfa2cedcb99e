using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HomeScreenLoginUIScript : MonoBehaviour
{
    [Header("Login Component")]
    public TMP_InputField EmailOrUsername;
    public TMP_InputField Password;
    public Button LoginButton;

    [Header("Game Start Button Object")]
    public GameObject StartButtonObject;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Shows the start button and hides this login UI object; both are on separate objects, so
    /// order does not matter.
    /// </summary>
    public void MakeStartButtonObjectActive()
    {
        StartButtonObject.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
