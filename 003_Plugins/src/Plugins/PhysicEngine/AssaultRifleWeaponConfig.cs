/*
 * Config asset for the assault rifle, adding the starting ammo count that the weapon copies into
 * its ammo component.
 */
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [CreateAssetMenu(fileName = "AssaultRifleWeaponConfig", menuName = "Config/Atomic Character/Weapons/New AssaultRifleWeaponConfig")]
    public sealed class AssaultRifleWeaponConfig : WeaponConfig
    {
        public int ammoCapacity = 25;
    }
}
