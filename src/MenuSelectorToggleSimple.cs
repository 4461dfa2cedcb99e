using UnityEngine;

public class MenuSelectorToggleSimple : MonoBehaviour
{
    public GameObject Selector;

    private bool toggler = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void toggleSelector()
    {
        // Tracks its own flag rather than reading Selector, so changing the selector from
        // elsewhere puts the two out of step.
        toggler = !toggler;
        Selector.SetActive(toggler);

    }

    // Update is called once per frame
    void Update()
    {

    }

}
