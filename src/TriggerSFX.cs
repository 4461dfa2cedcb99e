/*
 * Once at Start, finds the object named Music Manager and, after delay seconds, plays SFXName at
 * this object's position.
 */
using System.Collections;
using UnityEngine;

public class TriggerSFX : MonoBehaviour
{
    [Header("SFX Name")]
    public string SFXName;

    [Header("SFX Delay")]
    public float delay;

    private MusicManager manager;

    private void Start()
    {
        manager = GameObject.Find("Music Manager").GetComponent<MusicManager>();

        StartCoroutine(triggerSFX());
    }

    IEnumerator triggerSFX()
    {
        yield return new WaitForSeconds(delay);
        manager.PlaySFX(SFXName, transform.position);
    }
}
