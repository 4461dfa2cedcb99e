// Stand-in for Opsive Ultimate Character Controller's traits: AttributeManager holds named
// attributes (Health, Energy...) with a value kept between MinValue and MaxValue; an attribute
// with a non-zero AutoUpdateAmount changes by that much per second (regeneration or drain), from
// AutoUpdateStartDelay seconds after a script last set its value. CharacterHealth takes the game's
// OnHitMonster damage off the "Health" attribute; at the minimum the character dies: the "OnDeath"
// event runs (the Die ability starts, CharacterRespawner counts down), then OnDeathEvent. After
// RespawnDelay seconds CharacterRespawner sends "OnRespawn" (health back to full, Die stops) and
// then OnRespawnEvent. The host sets Attributes and wires the two UnityEvents.
using System.Linq;
using Opsive.Shared.Events;
using UnityEngine;
using UnityEngine.Events;

namespace Opsive.UltimateCharacterController.Traits
{
    public class Attribute
    {
        public string Name;
        public float MinValue;
        public float MaxValue = 100;
        public float AutoUpdateAmount;
        public float AutoUpdateStartDelay;
        [SerializeField] float m_Value;
        float lastSetTime = float.NegativeInfinity;

        public Attribute() { }
        public Attribute(string name, float maxValue)
        {
            Name = name;
            MaxValue = m_Value = maxValue;
        }

        public float Value
        {
            get => m_Value;
            set
            {
                m_Value = Mathf.Clamp(value, MinValue, MaxValue);
                lastSetTime = Time.time;
            }
        }

        internal void AutoUpdate()
        {
            if (AutoUpdateAmount == 0 || Time.time < lastSetTime + AutoUpdateStartDelay) return;
            m_Value = Mathf.Clamp(m_Value + AutoUpdateAmount * Time.deltaTime, MinValue, MaxValue);
        }
    }

    public class AttributeManager : MonoBehaviour
    {
        public Attribute[] Attributes = new Attribute[0];

        public Attribute GetAttribute(string name) => Attributes.FirstOrDefault(a => a.Name == name);

        void Update()
        {
            foreach (var attribute in Attributes) attribute.AutoUpdate();
        }
    }

    public class CharacterHealth : MonoBehaviour
    {
        public UnityEvent OnDeathEvent = new UnityEvent();

        Attribute Health => GetComponent<AttributeManager>().GetAttribute("Health");

        void Awake() => EventHandler.RegisterEvent(gameObject, "OnRespawn", OnRespawn);
        void OnDestroy() => EventHandler.UnregisterEvent(gameObject, "OnRespawn", OnRespawn);

        /// <summary>The game's addition: a wild creature's attack takes amount off the health.</summary>
        public void OnHitMonster(float amount)
        {
            var health = Health;
            if (health.Value <= health.MinValue) return;
            health.Value -= amount;
            if (health.Value > health.MinValue) return;
            EventHandler.ExecuteEvent(gameObject, "OnDeath");
            OnDeathEvent.Invoke();
        }

        void OnRespawn() => Health.Value = Health.MaxValue;
    }

    public class CharacterRespawner : MonoBehaviour
    {
        public float RespawnDelay = 3f;
        public UnityEvent OnRespawnEvent = new UnityEvent();

        void Awake() => EventHandler.RegisterEvent(gameObject, "OnDeath", OnDeath);
        void OnDestroy() => EventHandler.UnregisterEvent(gameObject, "OnDeath", OnDeath);

        void OnDeath() => Invoke(nameof(Respawn), RespawnDelay);

        public void Respawn()
        {
            EventHandler.ExecuteEvent(gameObject, "OnRespawn");
            OnRespawnEvent.Invoke();
        }
    }
}
