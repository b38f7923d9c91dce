/*
 * Serializable pair of integer min and max values, with no check on their order.
 */
using System;

namespace Game.Engine
{
    [Serializable]
    public class IntRangeData
    {
        public int min;

        public int max;
    }
}
