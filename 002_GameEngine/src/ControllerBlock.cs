/*
 * Blocks control of objects marked "TypeControllerBlockable" by invoking their "BlockAction" on
 * Apply and their "UnblockAction" on Discard; other objects are left untouched.
 */
using System;
using Atomic.Behaviours;
using Atomic.Objects;
using Atomic.Extensions;

namespace Game.Engine
{
    [Serializable]
    public sealed class ControllerBlock : IEffect
    {
        public void Apply(AtomicBehaviour obj)
        {
            if (obj.Is("TypeControllerBlockable"))
            {
                obj.InvokeAction("BlockAction");
            }
        }

        public void Discard(AtomicBehaviour obj)
        {
            if (obj.Is("TypeControllerBlockable"))
            {
                obj.InvokeAction("UnblockAction");
            }
        }
    }
}
