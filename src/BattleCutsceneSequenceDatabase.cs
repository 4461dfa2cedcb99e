using Slate;
using UnityEngine;

/// <summary>
/// Empty MonoBehaviour with no fields or logic; it only exists as an attachable component.
/// </summary>
public class BattleCutsceneSequenceDatabase : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
/// <summary>
/// Empty MonoBehaviour with no fields or logic.
/// </summary>
public class CutsceneInformation : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
