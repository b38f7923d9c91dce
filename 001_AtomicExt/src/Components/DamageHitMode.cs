/*
 * An enum with two damage hit modes, First and All.
 */
using UnityEngine;

namespace AtomicExt.Components
{
    public enum DamageHitMode
    {
        First,
        All
    }
}
