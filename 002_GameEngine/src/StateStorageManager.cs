/*
 * Resets a fixed set of StateStorage components together, on a direct call or whenever a listed
 * spawn point raises OnSpawnCharacter. That event comes after the manager's own spawn event.
 * Subscriptions added in Awake are removed in OnDestroy.
 */
using UnityEngine;

namespace Game.Engine
{
    [DisallowMultipleComponent]
    public class StateStorageManager : MonoBehaviour
    {
        [SerializeField] private StateStorage[] targets;
        [SerializeField] private SpawnCharacterPoint[] autoResetStateByPoints;

        private void Awake()
        {
            foreach (var spawnCharacterPoint in autoResetStateByPoints)
            {
                spawnCharacterPoint.OnSpawnCharacter += SpawnCharacterPointOnOnSpawnCharacter;
            }
        }

        private void SpawnCharacterPointOnOnSpawnCharacter()
        {
            ResetState();
        }

        private void OnDestroy()
        {
            foreach (var spawnCharacterPoint in autoResetStateByPoints)
            {
                spawnCharacterPoint.OnSpawnCharacter -= SpawnCharacterPointOnOnSpawnCharacter;
            }
        }

        public void ResetState()
        {
            // Storages are reset in array order.
            foreach (var storage in targets)
            {
                storage.ResetState();
            }
        }
    }
}
