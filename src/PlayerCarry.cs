/*
 * Keeps a team list and an inventory list of GameObjects alive across scene loads and checks for
 * duplicates on Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerCarry : MonoBehaviour
{    
    public List<GameObject> teamUse;

    public List<GameObject> inventory;

    public void AddMonster(GameObject thisMonster)
    {
        teamUse.Add(thisMonster);
    }

    /// <summary>
    /// List.RemoveAt throws ArgumentOutOfRangeException when the index is negative or not below
    /// teamUse.Count.
    /// </summary>
    public void RemoveMonster(int location)
    {        
        teamUse.RemoveAt(location);
    }

    private void Awake()
    {
        // Counts every object tagged PlayerCarry; the copy that is already persisting ran Awake
        // earlier, so a newly loaded copy that sees more than one destroys itself.
        if(GameObject.FindGameObjectsWithTag("PlayerCarry").Length > 1)
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }
}
