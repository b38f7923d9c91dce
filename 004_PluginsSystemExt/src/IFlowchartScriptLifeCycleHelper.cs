/*
 * Lists one no-argument method per Unity lifecycle callback and coroutine yield point, so one
 * implementer can receive each stage of an object's life in turn. The members run from setup and
 * level loading, through physics, input, game logic and rendering, to pause, disable, quit and
 * destruction.
 */
using UnityEngine;

namespace Plugins.SystemExt
{
    /// <summary>
    /// The blank-line groups mark frame stages; keep a new member next to the stage it belongs to.
    /// </summary>
    public interface IFlowchartScriptLifeCycleHelper
    {
        void Awake();
        void OnEnable();

        void OnLevelWasLoaded();

        void FixedUpdate();
        void YieldWaitForFixedUpdate();
        void InternalPhysicsUpdate();

        void OnTriggerXXX();

        void OnCollisionXXX();

        void OnMouseXXX();

        void Start();
        void Update();
        void YieldNull();
        void YieldWaitForSeconds();
        void YieldWWW();
        void YieldStartCoroutine();
        
        void LateUpdate();
        void OnWillRenderObject();

        void OnPreCull();
        void OnBecameVisible();
        void OnBecameInvisible();

        void OnPreRender();

        void OnRenderObject();

        void OnPostRender();
        void OnRenderImage();
        void OnDrawGizmos();
        void OnGUI();
        void YieldWaitForEndOfFrame();

        void OnApplicationPause();
        void OnDisable();
        void OnApplicationQuit();

        void OnDisable_();
        void OnDestroy();
    }
}
