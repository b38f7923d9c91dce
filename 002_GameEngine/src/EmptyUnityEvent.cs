using System;
using UnityEngine.Events;

namespace Game.Engine
{
    /// <summary>
    /// Invoked with EventArgs.Empty, so listeners take no data.
    /// </summary>
    [Serializable]
    public sealed class EmptyUnityEvent : UnityEvent<EventArgs>
    {
    }
}
