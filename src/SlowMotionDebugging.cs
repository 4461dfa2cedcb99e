using UnityEngine;

public class SlowMotionDebugging : MonoBehaviour
{
    public bool enableSlowMotion;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // While enableSlowMotion is true this toggles every frame, switching between 0.3 and 1
        // each update.
        if (Input.GetKeyDown("z") || enableSlowMotion == true)
        {
            if(Time.timeScale == 1)
            {
                Time.timeScale = 0.3f;
            }
            else
            {
                Time.timeScale = 1;
                // fixedDeltaTime is only reset when going back to normal speed; the 0.3 branch
                // leaves it unchanged.
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
            }
        }
    }
}
