using System;
using UnityEngine;

namespace Game.Engine
{
    /// <summary>
    /// Passes this object's trigger enters on to listeners.
    /// </summary>
    public class TriggerDispatcher : MonoBehaviour
    {
        public event Action<Collider> OnEnter;

        private void OnTriggerEnter(Collider other)
        {
            if (CanDispatch(other))
            {
                OnEnter?.Invoke(other);
            }
        }

        protected virtual bool CanDispatch(Collider other)
        {
            return true;
        }
    }
}
