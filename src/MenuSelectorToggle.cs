using UnityEngine;

public class MenuSelectorToggle : MonoBehaviour
{
    public GameObject Selector;

    private bool toggler = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Only reads the selector's state into the field and never changes the object's active state.
    /// </summary>
    public void toggleSelector()
    {
        toggler = !Selector.activeSelf;

    }

    // Update is called once per frame
    void Update()
    {

    }

}
