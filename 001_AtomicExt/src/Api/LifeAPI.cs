/*
 * String keys for life-related entries (a lifeable type tag, health, alive flag, damage and death
 * actions, and a damage multiply expression), each equal to its own name.
 */
using UnityEngine;

namespace AtomicExt.Api
{
    public static class LifeAPI
    {
        public const string TypeLifeable = nameof(TypeLifeable);
        public const string Health = nameof(Health);
        public const string IsAlive = nameof(IsAlive);
        public const string TakeDamageAction = nameof(TakeDamageAction);
        public const string DeathAction = nameof(DeathAction);
        public const string TakeDamageMultiplyExpression = nameof(TakeDamageMultiplyExpression);
    }

}
