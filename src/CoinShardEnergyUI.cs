/*
 * Shows the inventory's REC, RES and energy values in TextMeshPro labels and plays an MMFeedbacks
 * effect for each on request. Labels are filled once in Start, and afterwards only when a caller
 * runs UpdateUI.
 */
using MoreMountains.Feedbacks;
using TMPro;
using UnityEngine;

public class CoinShardEnergyUI : MonoBehaviour
{
    public PlayerInventoryData inventory;

    [SerializeField]
    private bool makeThisInstance = true;
    /// <summary>
    /// Set on enable only when makeThisInstance is true, so with several such objects the last one
    /// enabled wins.
    /// </summary>
    public static CoinShardEnergyUI instances;

    private void OnEnable()
    {
        if (makeThisInstance)
        {
            instances = this;
        }
    }

    //! REC = Real-Life Money (Coin)
    [SerializeField] TextMeshProUGUI REC;
    [SerializeField] MMFeedbacks RECFeedback;

    //! RES = In Game Money (Shard)
    [SerializeField] TextMeshProUGUI RES;
    [SerializeField] MMFeedbacks RESFeedback;

    //! Energy
    [SerializeField] TextMeshProUGUI energy;
    [SerializeField] MMFeedbacks EnergyFeedback;
    private void Start()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        if(inventory != null)
        {
            REC.text = inventory.REC.ToString();
            RES.text = inventory.RES.ToString();
            if(energy != null)
            {
                // Energy shows as current over maximum, e.g. 3 of 10 gives "3/10". This label is
                // optional, while the REC and RES labels must be assigned.
                energy.text = $"{inventory.energy}/{inventory.maxEnergy}";
            }
        }
    }

    public void PlayRECFeedback()
    {
        RECFeedback.PlayFeedbacks();
    }

    public void PlayRESFeedback()
    {
        RESFeedback.PlayFeedbacks();
    }

    public void PlayEnergyFeedback()
    {
        if (EnergyFeedback != null)
        {
            EnergyFeedback.PlayFeedbacks();
        }
    }
}
