using UnityEngine;
using TMPro;

/// <summary>
/// The most recently enabled instance becomes the static reference.
/// </summary>
public class EnergyBarUI : MonoBehaviour
{
    public static EnergyBarUI instances;
    private void OnEnable()
    {
        instances = this;
    }

    // Start is called before the first frame update
    public void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
