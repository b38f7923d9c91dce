/*
 * Asset-based effect that appends its configured range value to the object's jump height multiply
 * expression on Apply and removes the same value on Discard.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Objects;
using UnityEngine;
using Atomic.Extensions;


namespace Game.Engine
{
    [CreateAssetMenu(fileName = "JumpFullHeightMultiplierEffect", menuName = "Config/Game Engine/Effects/New JumpFullHeightMultiplierEffect")]
    public sealed class JumpFullHeightMultiplierEffect : ScriptableEffect
    {
        [SerializeField] private AtomicValue<float> range;

        public override void Apply(AtomicBehaviour obj)
        {
            // TryGet turns both steps into no-ops when the object has no expression under this
            // key, so objects without one still accept the effect.
            if (obj.TryGet<IAtomicExpression<float>>("JumpHeightMultiplyExpression",
                out var expression))
            {
                expression.Append(range);
            }
        }

        public override void Discard(AtomicBehaviour obj)
        {
            if (obj.TryGet<IAtomicExpression<float>>("JumpHeightMultiplyExpression",
                out var expression))
            {
                expression.Remove(range);
            }
        }
    }
}
