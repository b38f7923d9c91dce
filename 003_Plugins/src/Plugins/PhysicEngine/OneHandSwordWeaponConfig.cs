/*
 * Sword config adding the hit capsule's radius and the damage each hit deals.
 */
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [CreateAssetMenu(fileName = "OneHandSwordWeaponConfig", menuName = "Config/Atomic Character/Weapons/New OneHandSwordWeaponConfig")]
    public sealed class OneHandSwordWeaponConfig : WeaponConfig
    {
        public float hitRadius = 0.2f;
        public int hitDamage = 1;
    }
}
