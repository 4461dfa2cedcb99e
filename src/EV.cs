/*
 * Holds seven UI Text references, one per stat's EV, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class EV : MonoBehaviour
{
    public Text maxHpEV;
    public Text maxEnergyEV;
    public Text speedEV;
    public Text attackEV;
    public Text specialAttackEV;
    public Text defenseEV;
    public Text specialDefenseEV;
}
