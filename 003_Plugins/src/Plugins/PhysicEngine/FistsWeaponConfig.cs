/*
 * Config asset for fists, carrying only the shared weapon settings with no extra fields.
 */
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [CreateAssetMenu(fileName = "FistsWeaponConfig", menuName = "Config/Atomic Character/Weapons/New FistsWeaponConfig")]
    public sealed class FistsWeaponConfig : WeaponConfig
    {
    }
}
