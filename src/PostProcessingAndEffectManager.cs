/*
 * Holds a startDelay object reference set in the scene and offers DoSomething, whose body is
 * empty.
 */
using Beautify.Universal;
using DG.Tweening;
using Opsive.UltimateCharacterController.Traits;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.Windows;

public class PostProcessingAndEffectManager :  MonoBehaviour
{
    public GameObject startDelay;

    public void DoSomething() { 
    }
}
