/*
 * Plays character sounds from a core's events. Compose finds a SoundManager in the scene and plays
 * the death, jump and footstep sounds at 0.1 when the core dies, jumps or lands.
 */
using System;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class CharacterSound
    {
        public SoundManager soundManager;
        
        private CharacterCore _core;
        
        public void Compose(CharacterCore core)
        {
            this._core = core;
            // Found by scene search, so a SoundManager must already exist when Compose runs.
            soundManager = UnityEngine.Object.FindObjectOfType<SoundManager>();
            
            this._core.lifeComponent.deathEvent.Subscribe(() =>
            {
                soundManager.PlaySoundCharacterDeath(0.1f);
            });
            
            this._core.jumpComponent.jumpEvent.Subscribe((height) =>
            {
                soundManager.PlaySoundCharacterJump(0.1f);
            });
            
            this._core.jumpComponent.jumpEventEnd.Subscribe(() =>
            {
                soundManager.PlaySoundCharacterFootstep(0.1f);
            });
        }
    }
}
