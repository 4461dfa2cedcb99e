/*
 * Fills a label and an image tint, either from an element's name and colour or with the fixed text
 * "Item" on white.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CCBoxElement : MonoBehaviour
{
    public TextMeshProUGUI elementName;
    public Image image;

    public void setValue(ElementDatabase.ElementProperties elementProperties)
    {
        elementName.text = elementProperties.element.ToString();
        image.color = elementProperties.color;
    }
    public void setValueItem()
    {
        elementName.text = "Item";
        image.color = Color.white;
    }
}
