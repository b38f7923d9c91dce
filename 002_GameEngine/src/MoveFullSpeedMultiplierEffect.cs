/*
 * Effect asset that multiplies speed: Apply adds its serialized multiplier to the target's
 * SpeedMultiplyExpression, and Discard removes that same multiplier.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Objects;
using UnityEngine;
using UnityEngine.Serialization;

namespace Game.Engine
{
    [CreateAssetMenu(fileName = "MoveFullSpeedMultiplierEffect", menuName = "Config/Game Engine/Effects/New MoveFullSpeedMultiplierEffect")]
    public sealed class MoveFullSpeedMultiplierEffect : ScriptableEffect
    {
        [SerializeField] private AtomicValue<float> multiplier;

        /// <summary>
        /// Targets without the expression are skipped silently.
        /// </summary>
        public override void Apply(AtomicBehaviour obj)
        {
            if (obj.TryGet<IAtomicExpression<float>>($"SpeedMultiplyExpression", out var expression))
            {
                expression.Append(multiplier);
            }
        }

        public override void Discard(AtomicBehaviour obj)
        {
            if (obj.TryGet<IAtomicExpression<float>>($"SpeedMultiplyExpression", out var expression))
            {
                // Removes the same AtomicValue instance Apply appended, so Discard pairs with an
                // earlier Apply on that object.
                expression.Remove(multiplier);
            }
        }
    }
}
