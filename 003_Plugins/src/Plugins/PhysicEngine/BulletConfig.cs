/*
 * Tunable bullet settings: movement speed, lifetime in seconds before the bullet ends, and damage
 * per hit.
 */
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [CreateAssetMenu(fileName = "BulletConfig", menuName = "PhysicEngine/Atomic/Weapon/New BulletConfig")]
    public class BulletConfig : ScriptableObject
    {
        public float speed = 10;
        public float lifeDuration = 3;
        public int damage = 1;
    }
}
