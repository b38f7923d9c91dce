/*
 * Serializable pair of integers, an offset and a limit, with no behaviour of its own.
 */
using System;

namespace Game.Engine
{
    [Serializable]
    public sealed class LimitData
    {
        public int offset;
        public int limit;
    }
}
