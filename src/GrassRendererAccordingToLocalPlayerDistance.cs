/*
 * Holds a local player reference, a list of mesh renderers and two distance values. The helpers
 * find the object tagged "Player" and switch every listed renderer on or off together.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrassRendererAccordingToLocalPlayerDistance : MonoBehaviour
{
	public GameObject LocalPlayerObject;
	public List<MeshRenderer> ThisObjectMeshRenderer;

	public float DistanceNeededForTheMeshToBeEnabled;
	public float DebugModeDistance;

	private void FindLocalPlayer()
	{
		LocalPlayerObject = GameObject.FindGameObjectWithTag("Player");
	}

	private void EnableDisableMeshRenderers(bool state)
	{
		if (ThisObjectMeshRenderer.Count > 0)
		{
			foreach(MeshRenderer mesh in ThisObjectMeshRenderer)
			{
				mesh.enabled = state;
			}
		}
	}
}
