using UnityEngine;

namespace Plugins.SystemExt
{
    /// <summary>
    /// Sits on the Animator's object and passes the animation events of its clips on to listeners.
    /// </summary>
    public sealed class AnimatorDispatcher : MonoBehaviour
    {
        public event AnimatorEventDelegate OnAnimEvent;

        /// <summary>
        /// Called by the clips' animation events with the event's name.
        /// </summary>
        public void AnimatorEvent(string animEvent)
        {
            OnAnimEvent?.Invoke(animEvent);
        }
    }
}
