/*
 * Asset holding engine settings: the delay before a character spawns again after death, 3.0 by
 * default.
 */
using System;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    [CreateAssetMenu(fileName = "EngineConfig", menuName = "Config/Game Engine/New EngineConfig")]
    public sealed class EngineConfig : ScriptableObject
    {
        public float spawnCharacterDelayAfterDeath = 3.0f;
    }
}
