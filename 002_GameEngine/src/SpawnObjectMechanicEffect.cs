/*
 * Instantiates the prefab as a child of the object, at its position and rotation, on Apply, and
 * destroys that instance on Discard.
 */
using System;
using Atomic.Behaviours;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class SpawnObjectMechanicEffect : IEffect
    {
        [SerializeField] private GameObject prefab;

        private GameObject _gameObject;

        public void Apply(AtomicBehaviour obj)
        {
            var transform = obj.transform;
            // Passing the object's transform as parent makes the spawned copy follow the object.
            _gameObject = GameObject.Instantiate(prefab, transform.position, transform.rotation, transform);    
        }

        public void Discard(AtomicBehaviour obj)
        {
            GameObject.Destroy(_gameObject);
        }
    }
}
