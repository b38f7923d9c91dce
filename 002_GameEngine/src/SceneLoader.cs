/*
 * Loads sceneName asynchronously in a coroutine and holds back activation until loading reaches
 * 0.9, a minimum total time passes and an extra wait ends. SceneLoaderStart locks and hides the
 * cursor, raises the start event and starts the coroutine. Progress goes out through
 * onProgressLoadingScene, then onFinishLoadingScene fires and the cursor is restored. The scene
 * activates on its own when loadingAutoActivate is set; otherwise a caller must invoke
 * SceneLoaderActivate.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Engine
{
    public class SceneLoader: MonoBehaviour
    {
        [Range(0, 10)] 
        [SerializeField] private float loadingMinimumTime = 2f;

        [Range(0, 10)] 
        [SerializeField] private float loadingWaitAfterComplete = 2f;

        [SerializeField] private bool loadingAutoActivate = true;

        [SerializeField] private string sceneName;
        
        [SerializeField] private EmptyUnityEvent onStartLoadingScene;
        [SerializeField] private FloatUnityEvent onProgressLoadingScene;
        [SerializeField] private EmptyUnityEvent onFinishLoadingScene;
        
        private float _loadingTimeCounter;
        private float _loadingProgress;

        private AsyncOperation _asyncOperation;
        
        
        public void SceneLoaderStart()
        {
            // The coroutine assigns _asyncOperation before its first yield, so StartCoroutine has
            // already set it on return and any later call does nothing.
            if (_asyncOperation == null)
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
                
                onStartLoadingScene?.Invoke(EventArgs.Empty);
                StartCoroutine(AsyncSceneLoaderStartHandler());
            }
        }

        /// <summary>
        /// Unscaled time keeps the timers running even when Time.timeScale is zero.
        /// </summary>
        private float GetDeltaTime()
        {
            return Time.unscaledDeltaTime;
        }

        /// <summary>
        /// Allowing activation lets Unity finish the load and switch scenes; before loading starts
        /// this does nothing.
        /// </summary>
        public void SceneLoaderActivate()
        {
            if (_asyncOperation != null)
            {
                _asyncOperation.allowSceneActivation = true;
            }
        }
        
        private IEnumerator AsyncSceneLoaderStartHandler()
        {
            _loadingTimeCounter = 0;
            
            _asyncOperation = SceneManager.LoadSceneAsync(sceneName);
            // With activation held back, Unity stops progress at 0.9, which is why the loop waits
            // for 0.9 rather than 1.
            _asyncOperation.allowSceneActivation = false;
            
            //Load
            while (_asyncOperation.progress < 0.9f)
            {
                _loadingTimeCounter += GetDeltaTime();
                
                // Rescales progress to the range 0 to 1; for example, raw 0.45 is reported as 0.5.
                _loadingProgress = Mathf.Clamp01(_asyncOperation.progress / 0.9f);
                onProgressLoadingScene?.Invoke(_loadingProgress);
                
                yield return true;
            }

            // The counter carries over from the loading loop, so the minimum covers total time. A
            // load that takes 0.5 seconds with a minimum of 2 waits 1.5 seconds more.
            if (loadingMinimumTime > 0.0f)
            {
                while (_loadingTimeCounter < loadingMinimumTime)
                {
                    _loadingTimeCounter += GetDeltaTime();
                    
                    yield return true;
                }
            }
            
            _loadingProgress = 1.0f;
            onProgressLoadingScene?.Invoke(_loadingProgress);

            if (loadingWaitAfterComplete > 0.0f)
            {
                // Reset so that this wait is measured on its own, after the minimum time.
                _loadingTimeCounter = 0;
                
                while (_loadingTimeCounter < loadingWaitAfterComplete)
                {
                    _loadingTimeCounter += GetDeltaTime();
                    
                    yield return true;
                }
            }
            
            onFinishLoadingScene?.Invoke(EventArgs.Empty);
            
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;

            if (loadingAutoActivate)
            {
                SceneLoaderActivate();
            }
        }
    }
}
