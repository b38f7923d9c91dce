/*
 * Marks a place the character can spawn and forwards requests to the scene's
 * SpawnCharacterManager. Entering either trigger dispatcher only makes this the active point.
 * SpawnCharacter, reached through TriggerInput, spawnOnStart or a direct call, activates the
 * point, clears the current character and spawns a new one, then raises the UnityEvent and the C#
 * event. The manager is looked up in OnEnable, which runs before Start, so spawnOnStart finds it
 * set.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine
{
    [DisallowMultipleComponent]
    public class SpawnCharacterPoint : MonoBehaviour, ITriggerInput
    {
        [SerializeField] private TriggerDispatcher triggerDispatcher;
        [SerializeField] private CharacterTriggerDispatcher characterTriggerDispatcher;
        [SerializeField] private bool spawnOnStart;

        private SpawnCharacterManager _spawnCharacterManager;

        [SerializeField] private UnityEvent onSpawnCharacter;

        public event Action OnSpawnCharacter;

        /// <summary>
        /// Handlers are added here and removed in OnDestroy, each only for dispatchers that are
        /// assigned.
        /// </summary>
        void Awake()
        {
            if (triggerDispatcher)
            {
                triggerDispatcher.OnEnter += TriggerDispatcherOnOnEnter;
            }

            if (characterTriggerDispatcher)
            {
                characterTriggerDispatcher.OnEnter += TriggerDispatcherOnOnEnter;
            }
        }

        private void OnDestroy()
        {
            if (triggerDispatcher)
            {
                triggerDispatcher.OnEnter -= TriggerDispatcherOnOnEnter;
            }

            if (characterTriggerDispatcher)
            {
                characterTriggerDispatcher.OnEnter -= TriggerDispatcherOnOnEnter;
            }
        }

        private void TriggerDispatcherOnOnEnter(Collider obj)
        {
            ActivateSpawnCharacterPoint();
        }

        private void OnEnable()
        {
            if (_spawnCharacterManager == null)
            {
                _spawnCharacterManager = FindObjectOfType<SpawnCharacterManager>();
            }
        }

        private void Start()
        {
            if (spawnOnStart)
            {
                SpawnCharacter();
            }
        }

        public void ActivateSpawnCharacterPoint()
        {
            _spawnCharacterManager.ActivateSpawnCharacterPoint(this);
        }

        public void SpawnCharacter()
        {
            _spawnCharacterManager.ActivateSpawnCharacterPoint(this);
            // The manager refuses to spawn while a character exists, so the old one is destroyed
            // first.
            _spawnCharacterManager.DestroySpawnedCharacter();
            _spawnCharacterManager.SpawnCharacter();

            // Raised even when the manager declines to spawn; when it does spawn, its own
            // OnCharacterSpawned has already fired by this point.
            onSpawnCharacter?.Invoke();
            OnSpawnCharacter?.Invoke();
        }

        public void TriggerInput()
        {
            SpawnCharacter();
        }
    }
}
