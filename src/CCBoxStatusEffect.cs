/*
 * Holds the UI references for one status-effect icon and the effect group it shows;
 * DestroyGameObject removes the whole icon object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CCBoxStatusEffect : MonoBehaviour
{
    public NBMonProperties.StatusEffectCountGroup statusEffectCountGroup;
    public Image icon;
    public GameObject cancelLayer;

    public TextMeshProUGUI count;
    public TextMeshProUGUI stack;

    public void DestroyGameObject()
    {
        Destroy(this.gameObject);
    }
}
