/*
 * Lets two buttons step backward and forward through every spawn point in the scene, respawning
 * the character at the chosen one. Points are gathered once in Awake into a dictionary keyed by
 * GameObject name. The current position in the cycle is the name of whichever point last spawned a
 * character, tracked through the manager's OnCharacterSpawned event whatever caused the spawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    [DisallowMultipleComponent]
    public class SpawnCharacterPointsController : MonoBehaviour
    {
        [SerializeField] private InputButton inputButtonPrev;
        [SerializeField] private InputButton inputButtonNext;

        private SpawnCharacterManager _spawnCharacterManager;
        private Dictionary<string, SpawnCharacterPoint> _spawnCharacterPoints = new();
        private string _lastSpawnCharacterPointName;

        private void Awake()
        {
            _spawnCharacterManager = FindObjectOfType<SpawnCharacterManager>();
            _spawnCharacterManager.OnCharacterSpawned += SpawnCharacterManagerOnOnCharacterSpawned;

            var spawnCharacterPoints = FindObjectsByType<SpawnCharacterPoint>(FindObjectsSortMode.None);
            foreach (var spawnCharacterPoint in spawnCharacterPoints)
            {
                // TryAdd keeps only the first point found for a repeated name, and
                // FindObjectsSortMode.None leaves that order unspecified.
                _spawnCharacterPoints.TryAdd(spawnCharacterPoint.name, spawnCharacterPoint);
            }
        }

        private void SpawnCharacterManagerOnOnCharacterSpawned(object sender, SpawnCharacterPoint e)
        {
            _lastSpawnCharacterPointName = e.name;
        }

        /// <summary>
        /// Keys are sorted on each call and the index wraps: with A, B, C and last B the result is
        /// A, and with last A it is C. An unknown or null last name gives -1, which becomes -2 and
        /// wraps to the last key.
        /// </summary>
        private string GetPrevKey()
        {
            var keys = _spawnCharacterPoints.Keys.ToArray();
            Array.Sort(keys);
            var index = Array.IndexOf(keys, _lastSpawnCharacterPointName);
            index--;
            if (index < 0) index = keys.Length - 1;
            return keys[index];
        }

        /// <summary>
        /// Wraps the other way: last C gives A, and an unknown or null name gives -1, which steps
        /// to 0, the first key.
        /// </summary>
        private string GetNextKey()
        {
            var keys = _spawnCharacterPoints.Keys.ToArray();
            Array.Sort(keys);
            var index = Array.IndexOf(keys, _lastSpawnCharacterPointName);
            index++;
            if (index > keys.Length - 1) index = 0;
            return keys[index];
        }

        private void Update()
        {
            // Prev wins when both buttons go down in the same frame.
            if (inputButtonPrev.GetPressDown())
            {
                _lastSpawnCharacterPointName = GetPrevKey();
                if (_spawnCharacterPoints.TryGetValue(_lastSpawnCharacterPointName,
                        out var spawnCharacterPoint))
                {
                    spawnCharacterPoint.SpawnCharacter();
                }
            }
            else if (inputButtonNext.GetPressDown())
            {
                _lastSpawnCharacterPointName = GetNextKey();
                if (_spawnCharacterPoints.TryGetValue(_lastSpawnCharacterPointName,
                        out var spawnCharacterPoint))
                {
                    spawnCharacterPoint.SpawnCharacter();
                }
            }
        }

        private void OnDestroy()
        {
            _spawnCharacterManager.OnCharacterSpawned -= SpawnCharacterManagerOnOnCharacterSpawned;
        }
    }
}
