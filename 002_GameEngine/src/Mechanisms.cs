/*
 * Defines the activate/deactivate contract for mechanisms and two abstract bases for it: one built
 * on AtomicBehaviour that composes itself in Awake, and one on a plain MonoBehaviour.
 */
using Atomic.Behaviours;

namespace Game.Engine
{
    public interface IMechanism
    {
        void ActivateMechanism();
        void DeactivateMechanism();
    }

    /// <summary>
    /// Механизм на основе атомик бихейвера
    /// </summary>
    public abstract class AtomicMechanism : AtomicBehaviour, IMechanism
    {
        public abstract void ActivateMechanism();
        public abstract void DeactivateMechanism();

        /// <summary>
        /// A subclass that overrides Awake must call this base, or Compose will not run.
        /// </summary>
        protected virtual void Awake()
        {
            Compose();
        }
    }

    /// <summary>
    /// Механизм на основе монобихейвера
    /// </summary>
    public abstract class MonoMechanism : UnityEngine.MonoBehaviour, IMechanism
    {
        public abstract void ActivateMechanism();
        public abstract void DeactivateMechanism();
    }
}
