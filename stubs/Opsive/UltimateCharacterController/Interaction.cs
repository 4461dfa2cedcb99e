// Stand-in for Opsive Ultimate Character Controller's interaction: the Interact ability (started by
// its InputKey, the "Action" button) interacts with the Interactable whose trigger the character
// is inside; an Interactable hands the interaction to its targets. The targets here are
// AnimatedInteractable (sets a bool parameter of an animator to true, as a chest lid's controller
// reads it) and ObjectPickup (the picked-up object is turned off, as Opsive does for a respawnable
// pickup). No animation runs: the interaction happens when the ability starts, which then stops.
using System.Linq;
using Opsive.UltimateCharacterController.Traits;
using UnityEngine;

namespace Opsive.UltimateCharacterController.Traits
{
    public interface IInteractableTarget
    {
        bool CanInteract(GameObject character);
        void Interact(GameObject character);
    }

    public class Interactable : MonoBehaviour
    {
        /// <summary>The components (each an IInteractableTarget) the interaction goes to.</summary>
        public MonoBehaviour[] Targets = new MonoBehaviour[0];

        public bool CanInteract(GameObject character)
            => isActiveAndEnabled && Targets.OfType<IInteractableTarget>().All(t => t.CanInteract(character));

        public void Interact(GameObject character)
        {
            foreach (var target in Targets.OfType<IInteractableTarget>()) target.Interact(character);
        }
    }
}

namespace Opsive.UltimateCharacterController.Objects.CharacterAssist
{
    public class AnimatedInteractable : MonoBehaviour, IInteractableTarget
    {
        public Animator Animator;
        public string BoolParameter = string.Empty;

        public bool CanInteract(GameObject character) => isActiveAndEnabled;

        public void Interact(GameObject character) => Animator.SetBool(BoolParameter, true);
    }

    public class ObjectPickup : MonoBehaviour, IInteractableTarget
    {
        public bool CanInteract(GameObject character) => gameObject.activeInHierarchy;

        public void Interact(GameObject character) => gameObject.SetActive(false);
    }
}

namespace Opsive.UltimateCharacterController.Character.Abilities
{
    public class Interact : Ability
    {
        Interactable interactable;

        public override void OnTriggerEnter(Collider other)
        {
            var found = other.GetComponentInParent<Interactable>();
            if (found != null) interactable = found;
        }

        public override void OnTriggerExit(Collider other)
        {
            if (interactable != null && other.GetComponentInParent<Interactable>() == interactable) interactable = null;
        }

        public override bool CanStartAbility() => interactable != null && interactable.CanInteract(m_CharacterLocomotion.gameObject);

        protected override void AbilityStarted()
        {
            interactable.Interact(m_CharacterLocomotion.gameObject);
            StopAbility();
        }
    }
}
