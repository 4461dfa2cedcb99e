using UnityEngine;
using UnityEngine.SceneManagement;

public class DissactivateOnBattleStart : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame and hides this object whenever the active scene is the battle scene
        // named on the trigger.
        if(BattleTrigger.instances != null)
        {
            if (SceneManager.GetActiveScene().name == BattleTrigger.instances.loadBattleName)
            {
                if (gameObject.activeInHierarchy == true)
                {
                    gameObject.SetActive(false);
                }
                
            }
        }
    }
}
