using System;
using UnityEngine;

namespace Plugins.SystemExt
{
    /// <summary>
    /// Inspector settings for the debug lines a component draws.
    /// </summary>
    [Serializable]
    public sealed class DebugData
    {
        public bool isDebugging;
        public Color debugColor = Color.red;
        public float debugDuration;
        public float debugLongDuration;
        public float debugLength = 1f;
    }
}
