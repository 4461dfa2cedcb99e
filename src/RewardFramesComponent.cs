/*
 * Holds one reward frame's image, its text and an item database; Start and Update do nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardFramesComponent : MonoBehaviour
{
    public InventoryItems ItemDatabase;

    public Image ThisFrameImage;
    public TextMeshProUGUI Text;

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
