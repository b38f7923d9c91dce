/*
 * Delegate signatures for animator event and animator state callbacks.
 */
using UnityEngine;

namespace Plugins.SystemExt
{
    public delegate void AnimatorEventDelegate(string animEvent);

    public delegate void AnimatorStateDelegate(string stateId, AnimatorStateInfo stateInfo, int layerIndex);
}
