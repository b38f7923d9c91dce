/*
 * Config asset for the handgun, adding the magazine size it starts with.
 */
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [CreateAssetMenu(fileName = "HandgunWeaponConfig", menuName = "Config/Atomic Character/Weapons/New HandgunWeaponConfig")]
    public sealed class HandgunWeaponConfig : WeaponConfig
    {
        public int ammoCapacity = 8;
    }
}
