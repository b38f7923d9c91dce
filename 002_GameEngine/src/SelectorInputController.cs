using UnityEngine;

namespace Game.Engine
{
    /// <summary>
    /// Keeps one of its cameras active at a time.
    /// </summary>
    public sealed class SelectorInputController : MonoBehaviour
    {
        [SerializeField] private Transform[] transformCameras;

        /// <summary>
        /// Deactivates every other held camera, then activates the given one.
        /// </summary>
        public void SetActiveTransformCamera(Transform transformCamera)
        {
            foreach (var item in transformCameras)
            {
                if (item != transformCamera)
                {
                    item.gameObject.SetActive(false);
                }
            }

            transformCamera.gameObject.SetActive(true);
        }
    }
}
