// Stand-in for the Unity engine: MonoBehaviour, the base of the scripts; the player loop sends it its messages.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Where the behaviour is in its life: Awake sent; OnEnable sent and not yet followed by OnDisable; Start sent.
        internal bool awoken;
        internal bool enabledSent;
        internal bool started;

        /// <summary>
        /// Runs the routine up to its first yield now, then resumes it as the yielded value says: a WaitForSeconds after
        /// that much scaled time, a WaitForFixedUpdate after the next physics step, anything else on the next frame.
        /// Null (and nothing runs) when the GameObject is inactive, as Unity refuses it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy || !gameObject.isLive)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }

            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine?.Stop();
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
