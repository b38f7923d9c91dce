/*
 * Extends IEffect with a way to register a callback that receives an IEffect.
 */
using System;
using Atomic.Objects;

namespace Game.Engine
{
    public interface ICompletableEffect : IEffect
    {
        protected internal void SetCallback(Action<IEffect> callback);
    }
}
