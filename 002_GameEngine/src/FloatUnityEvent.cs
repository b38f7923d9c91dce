/*
 * Serializable UnityEvent with one float argument, so the inspector can store listeners.
 */
using System;
using UnityEngine.Events;

namespace Game.Engine
{
    [Serializable]
    public sealed class FloatUnityEvent : UnityEvent<float>
    {
    }
}
