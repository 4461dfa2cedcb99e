using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The element catalogue: how each element is shown, and which elements it is strong or weak
/// against. The PlayFab list is the copy PlayFabDatabaseSender exports.
/// </summary>
public class ElementDatabase : MonoBehaviour
{
    public enum Elements
    {
        Normal, Water, Fire, Nature, Brawler, Wind, Electric, Toxic, Magic, Spirit, Psychic, Earth, Crystal, Null, Reptile, Item
    }

    [System.Serializable]
    public class ElementProperties
    {
        public Elements element;
        public Color color;
        public Sprite elementIcon;
        public bool fontColorDark;
        public List<Elements> ineffectiveAgainstSelf;
        public List<Elements> strongAgainst;
        public List<Elements> weakAgainst;
    }

    [System.Serializable]
    public class ElementProperties_Prototype
    {
        public Elements element;
        public List<Elements> ineffectiveAgainstSelf;
        public List<Elements> strongAgainst;
        public List<Elements> weakAgainst;
    }

    [System.Serializable]
    public class ElementPropertiesPlayFab
    {
        public Elements element;
        public List<Elements> ineffectiveAgainstSelf;
        public List<Elements> strongAgainst;
        public List<Elements> weakAgainst;
    }

    [System.Serializable]
    public class ElementPropDatabasePlayFabList
    {
        public List<ElementPropertiesPlayFab> elementPropDatabasePlayFabList;
    }

    public List<ElementProperties> elementPropDatabase;
    public List<ElementProperties_Prototype> elementProp_Prototype;
    public List<ElementPropertiesPlayFab> elementPropDatabasePlayFab;

    public ElementProperties FindElementProperties(Elements element)
    {
        foreach (var properties in elementPropDatabase)
        {
            if (properties.element == element)
            {
                return properties;
            }
        }
        return null;
    }

    /// <summary>
    /// The damage multiplier of a skill element against one of the defender's elements. The skill
    /// element's entry says whom it is strong (2) or weak (0.5) against; the defender element's
    /// entry lists the elements that cannot hurt it at all (0). NBMonBridge multiplies the values
    /// of the defender's two elements, so 2 and 0.5 cancel out and any 0 makes the hit immune.
    /// </summary>
    public float FindElementValueModifier_Prototype(Elements monsterElement, Elements skillElement)
    {
        float modifier = 1f;
        foreach (var properties in elementProp_Prototype)
        {
            if (properties.element == monsterElement && properties.ineffectiveAgainstSelf.Contains(skillElement))
            {
                return 0f;
            }

            if (properties.element == skillElement)
            {
                if (properties.strongAgainst.Contains(monsterElement))
                {
                    modifier = 2f;
                }
                else if (properties.weakAgainst.Contains(monsterElement))
                {
                    modifier = 0.5f;
                }
            }
        }
        return modifier;
    }
}
