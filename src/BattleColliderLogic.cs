/*
 * Returns the player to its saved spot after a battle and keeps its battle colliders in step with
 * death. On start it looks up the "Player Manager" object, and when the spawned-after-battle flag
 * is set it restores the saved position and rotation, turns the HUD navigation canvas back on and
 * clears the flag. Each frame the collider object is switched off while the character's Die
 * ability is active and on again once it is not.
 */
using UnityEngine;
using Opsive.UltimateCharacterController.Character;

public class BattleColliderLogic : MonoBehaviour
{
    [SerializeField] PlayerManagerScene PlayerManagerScene;

    public UltimateCharacterLocomotion ThisPlayerCharacterLocomotion;
    public GameObject BattleColliders;

    private void Start()
    {
        GameObject PlayerManagerObject = GameObject.Find("Player Manager");
        if (PlayerManagerObject != null) 
        {
            PlayerManagerScene = PlayerManagerObject.GetComponent<PlayerManagerScene>();
			if (PlayerManagerScene.spawnedAfterBattle)
			{
				gameObject.transform.position = PlayerManagerScene.instances.spawnDataRelated.lastTransformPosition;
				gameObject.transform.rotation = PlayerManagerScene.instances.spawnDataRelated.lastTransformRotation;

				// Passing true to FindObjectsOfType includes inactive transforms, so the canvas is
				// found by name even while it is switched off.
				System.Array.Find(FindObjectsOfType<Transform>(true), t => t.name == "[HUD Navigation Canvas]").gameObject.SetActive(true);
				PlayerManagerScene.instances.spawnedAfterBattle = false;
			}
		}
    }

    private void Update()
    {
        #region Player Dies Collider
        // Each check only calls SetActive when the current state differs, so the collider object
        // is not toggled every frame.
        if (ThisPlayerCharacterLocomotion.GetAbility<Opsive.UltimateCharacterController.Character.Abilities.Die>().IsActive && BattleColliders.activeInHierarchy)
        {
            BattleColliders.SetActive(false);
        }

        if(!ThisPlayerCharacterLocomotion.GetAbility<Opsive.UltimateCharacterController.Character.Abilities.Die>().IsActive && !BattleColliders.activeInHierarchy)
        {
            BattleColliders.SetActive(true);
        }
		#endregion
	}
}
