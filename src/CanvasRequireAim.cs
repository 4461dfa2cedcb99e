/*
 * Inspector-set pair of a state name and the Opsive Preset that belongs to that state.
 */
using UnityEngine;
using Opsive.Shared.StateSystem;
using Opsive.UltimateCharacterController.Character;

public class CanvasRequireAim : MonoBehaviour
{
	[Tooltip("The name of the state that should be added.")]
	public string m_PresetName;
	[Tooltip("A reference to the preset that belongs to the state.")]
	public Preset m_Preset;
}
