/*
 * EventArgs subclass carrying a single integer that any holder can read or overwrite.
 */
using System;

namespace Game.Engine
{
    public sealed class ValueIntEventArgs : EventArgs
    {
        public int ValueInt { get; set; }
    }
}
