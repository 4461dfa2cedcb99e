/*
 * Holds a technique name label and an image for the inspector to assign.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CCBoxTechnique : MonoBehaviour
{
    public TextMeshProUGUI techniqueName;
    public Image image;

    public void setValue(SkillsDataBase.SkillInfo skillInfo)
    {
    }
}
