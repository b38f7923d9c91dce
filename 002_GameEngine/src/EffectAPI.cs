/*
 * Declares string keys for effect entries. Each key's Contract attribute names the type tied to
 * it: an Action, an EffectManager or a SkinnedMeshRenderer.
 */
using Atomic.Extensions;

namespace Game.Engine
{
    public static class EffectAPI
    {
        [Contract(typeof(System.Action))] 
        public const string EffectManagerApplyAction = "EffectManagerApplyAction";
        
        [Contract(typeof(EffectManager))]
        public const string EffectManager = "EffectManager";
        
        [Contract(typeof(UnityEngine.SkinnedMeshRenderer))]
        public const string SkinnedMeshRenderer = "SkinnedMeshRenderer";
    }
}
