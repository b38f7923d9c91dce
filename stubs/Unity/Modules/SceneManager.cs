// Stand-in for the Unity engine: asynchronous scene loading as a progress that climbs over frames (no scene is loaded).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Progress climbs by 0.1 a frame from the frame of the call up to 0.9. Once activation is allowed and 0.9 is
    /// reached, the operation is done on a following frame, and progress is 1.
    /// </summary>
    public class AsyncOperation
    {
        private const int FramesToReady = 9;

        private readonly int _startFrame;
        private int _activationFrame;
        private bool _allowSceneActivation = true;

        internal AsyncOperation()
        {
            _startFrame = Time.frameCount;
            _activationFrame = _startFrame;
        }

        public bool allowSceneActivation
        {
            get => _allowSceneActivation;
            set
            {
                if (isDone || value == _allowSceneActivation)
                {
                    return;
                }

                _allowSceneActivation = value;
                _activationFrame = Time.frameCount;
            }
        }

        public bool isDone => _allowSceneActivation && Time.frameCount > Math.Max(_startFrame + FramesToReady, _activationFrame);

        public float progress => isDone ? 1f : Math.Min(FramesToReady, Time.frameCount - _startFrame) / 10f;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return new AsyncOperation();
        }
    }
}
