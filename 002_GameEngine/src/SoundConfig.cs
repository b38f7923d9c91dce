/*
 * Asset made from the Config menu that holds a set of audio clip variants for each character
 * sound: death, footstep, jump, push and pickup.
 */
using UnityEngine;

namespace Game.Engine
{
    [CreateAssetMenu(fileName = "SoundConfig",
        menuName = "Config/Game Engine/Sound/New SoundConfig")]
    public class SoundConfig : ScriptableObject
    {
        public AudioClip[] characterDeath;
        public AudioClip[] characterFootstep;
        public AudioClip[] characterJump;
        public AudioClip[] characterPush;
        public AudioClip[] characterPickup;
    }
}
