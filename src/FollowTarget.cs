using UnityEngine;

/// <summary>
/// Camera setting read by EightDirectionMovement: with camRotation on, horizontal input turns the
/// body instead of facing the input direction.
/// </summary>
public class FollowTarget : MonoBehaviour
{
    public bool camRotation;
}
