/*
 * Mirrors a quest indicator onto a minimap icon and a world-map icon. Each frame the indicator's
 * sprite and color are copied to both, and their shared Child object is shown or hidden along with
 * the indicator.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinimapIndicator : MonoBehaviour
{
    public SpriteRenderer QuestIndicator;
    public SpriteRenderer MinimapSpriteRenderer;
    public SpriteRenderer WorldMapSpriteRenderer;
    public GameObject Child;

    // Start is called before the first frame update
    void Start()
    {
        // Both icons must be children of Child with exactly these names; they are looked up once,
        // in Start.
        MinimapSpriteRenderer = Child.transform.Find("Minimap Icon").gameObject.GetComponent<SpriteRenderer>();
        WorldMapSpriteRenderer = Child.transform.Find("Worldmap Icon").gameObject.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // While the indicator is inactive in the hierarchy, both icons are hidden and nothing is
        // copied.
        if (this.QuestIndicator.gameObject.activeInHierarchy == false)
        {
            Child.SetActive(false);
            return;
        }

        // If either renderer is missing, Child is still shown but keeps its last sprite and color.
        if (MinimapSpriteRenderer != null && WorldMapSpriteRenderer != null)
        {
            MinimapSpriteRenderer.sprite = QuestIndicator.sprite;
            MinimapSpriteRenderer.color = QuestIndicator.color;
            WorldMapSpriteRenderer.sprite = QuestIndicator.sprite;
            WorldMapSpriteRenderer.color = QuestIndicator.color;
        }

        Child.SetActive(true);

        if (this.QuestIndicator.sprite.name == "Icon_PictoIcon_ExclamationMark_White01")
        {
            return;
        }

        if (this.QuestIndicator.sprite.name == "Icon_Question")
        {
            if (this.QuestIndicator.color == Color.yellow)
            {
                return;
            }
        }
    }
}
