/*
 * Holds an MMFeedbacks reference for damage feedback, assigned in the inspector.
 */
using MoreMountains.Feedbacks;
using UnityEngine;

public class FeelAttackedMonster : MonoBehaviour
{
    public MMFeedbacks DamageFeedback;
}
