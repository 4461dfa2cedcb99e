/*
 * Keeps the first object carrying the TagName tag alive across scene loads, and destroys any later
 * copy in its own Awake.
 */
using UnityEngine;

public class DontDestroyThisGameObject : MonoBehaviour
{
    public bool destroyMoreThanOne = true;

    //Dont destroy object that has these tag/name
    public string TagName;

    void Awake()
    {
        if (GameObject.FindGameObjectsWithTag(TagName).Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            // Detaching first makes this a root object, which DontDestroyOnLoad requires.
            transform.parent = null;
            DontDestroyOnLoad(gameObject);
        }
    }


}
