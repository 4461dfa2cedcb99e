/*
 * Empty MonoBehaviour: Start and Update have no body, so attaching it changes nothing at runtime.
 */
using Opsive.UltimateCharacterController.AddOns.Actions;
using Opsive.UltimateCharacterController.Game;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class BatlteChooseCanvas : MonoBehaviour
{
    private void Start()
    {
    }

    void Update()
    {
    }
}
