/*
 * Creates amount copies of prefabSpawner during Awake; zero or a negative amount creates none.
 */
using UnityEngine;

public class SpawnerScript : MonoBehaviour
{
    public GameObject prefabSpawner;
    public int amount;

    private void Awake()
    {
        for (int i = 0; i < amount; i++)
        {
            Instantiate(prefabSpawner);
        }
    }

}
