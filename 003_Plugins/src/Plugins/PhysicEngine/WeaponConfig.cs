/*
 * Shared weapon settings: the FSM group state to switch to, the prefab to spawn, and its in-hand
 * rotation.
 */
using UnityEngine;

namespace Plugins.PhysicEngine
{
    public abstract class WeaponConfig : ScriptableObject
    {
        public GroupFsmStateEnum groupFsmState;
        public GameObject prefab;
        public Vector3 localEulerAngles;
    }
}
