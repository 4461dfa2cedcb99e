/*
 * Lets other scripts reach CanvasAndSystemObject through a static instance set by the last
 * component to wake.
 */
using UnityEngine;

public class PlayerCanvasAndSystem : MonoBehaviour
{ 
    public GameObject CanvasAndSystemObject;
    public static PlayerCanvasAndSystem instance = null;

    void Awake()
    {
        if (instance != this)
        {
            instance = this;
        }
    }
}
