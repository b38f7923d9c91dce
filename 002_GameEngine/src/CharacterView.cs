/*
 * Holds the character's camera-follow transform and a skinned mesh renderer exposed under
 * "SkinnedMeshRenderer"; Compose only stores the core, and OnDrawGizmos draws nothing.
 */
using System;
using Atomic.Extensions;
using Atomic.Objects;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class CharacterView
    {
        public Transform cameraFollowTransform;
        [Get("SkinnedMeshRenderer")][SerializeField] private SkinnedMeshRenderer skinnedMeshRenderer;
        
        private CharacterCore _core;
        
        public void Compose(CharacterCore core)
        {
            this._core = core;
        }
        
        public void OnDrawGizmos()
        {
        }
    }
}
