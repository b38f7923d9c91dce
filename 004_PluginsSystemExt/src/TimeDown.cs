using System;

namespace Plugins.SystemExt
{
    /// <summary>
    /// Counts currentTime down to zero; OnFinished is raised once, on the tick that reaches zero.
    /// </summary>
    [Serializable]
    public sealed class TimeDown
    {
        public float duration;
        public float currentTime;

        public event Action OnFinished;

        public void Tick(float deltaTime)
        {
            if (currentTime <= 0f)
            {
                return;
            }

            currentTime -= deltaTime;
            if (currentTime <= 0f)
            {
                currentTime = 0f;
                OnFinished?.Invoke();
            }
        }

        public void Reset()
        {
            currentTime = duration;
        }

        public bool IsFinished()
        {
            return currentTime <= 0f;
        }
    }
}
