using UnityEngine;

public class MenuSelectorToggle : MonoBehaviour
{
    public GameObject Selector;

    private bool toggler = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void toggleSelector()
    {
        toggler = !Selector.activeSelf;
        Selector.SetActive(toggler);

    }

    // Update is called once per frame
    void Update()
    {

    }

}
