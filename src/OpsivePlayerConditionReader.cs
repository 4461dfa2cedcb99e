/*
 * Publishes the last-awakened instance statically and, if no locomotion component was assigned in
 * the Inspector, takes the UltimateCharacterLocomotion on the same GameObject in Start.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Opsive.UltimateCharacterController.Character;

public class OpsivePlayerConditionReader : MonoBehaviour
{
    public UltimateCharacterLocomotion ThisPlayerController;

    public static OpsivePlayerConditionReader instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        if (ThisPlayerController == null)
        {
            ThisPlayerController = gameObject.GetComponent<UltimateCharacterLocomotion>();
        }

    }
}
