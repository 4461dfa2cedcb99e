/*
 * Gives other code one scene-wide handle to a skill tooltip's UI pieces: the tooltip root, text
 * fields for name, cost, description and power, several images, and one sprite per element.
 * Nothing here fills or shows them; Awake only publishes the component as instance.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SkillToolTip : MonoBehaviour
{
    public static SkillToolTip instance;
    public GameObject ToolTip_Component;
    public bool IsItPassiveSkill;
    [Header("Components")]
    public TextMeshProUGUI Skill_Name;
    public TextMeshProUGUI Skill_Cost;
    public TextMeshProUGUI Skill_ToolTip;
    public TextMeshProUGUI Skill_PowHit;
    public Image EnergyIcon;
    public Image Skill_Icon;
    public Image Element_1;
    public Image Element_2;
    public Image Effect;

    [Header("ElementalSpriteList")]
    [SerializeField] public Sprite Normal;
    [SerializeField] public Sprite Water;
    [SerializeField] public Sprite Fire;
    [SerializeField] public Sprite Nature;
    [SerializeField] public Sprite Brawler;
    [SerializeField] public Sprite Wind;
    [SerializeField] public Sprite Electric;
    [SerializeField] public Sprite Toxic;
    [SerializeField] public Sprite Magic;
    [SerializeField] public Sprite Spirit;
    [SerializeField] public Sprite Psychic;
    [SerializeField] public Sprite Earth;
    [SerializeField] public Sprite Crystal;
    [SerializeField] public Sprite Null;
    [SerializeField] public Sprite Reptile;

    void Awake()
    {
        // A later SkillToolTip waking up replaces an earlier one as instance.
        instance = this;
    }
}
