using UnityEngine;

namespace Game.Engine
{
    /// <summary>
    /// Class that is playing sounds of your game
    /// Contains static functions for every type of sound
    /// Overloaded sounds because each one can have various position
    /// Also it has various parameters such as Pitch or Volume
    ///
    /// You can use convenient SoundFadeSphereTrigger to place one noise source in your scene
    /// This must be the better option compared to playing Sound from code script. You just have to place an
    /// AudioSource object with SphereCollider(IsTrigger enabled) to your scene. Position the
    /// SoundFadeSphereTrigger object in your scene, potentially where you fire AudioSource.Play(). Then Play AudioSource
    /// </summary>
    [System.Serializable]
    public sealed class SoundManager: MonoBehaviour
    {
        [SerializeField]
        private Camera mainCamera;

        [SerializeField]
        private SoundConfig soundConfig;
        
        /// <summary>
        /// Set in Awake; the newest SoundManager replaces earlier ones.
        /// </summary>
        private static SoundManager Instance { get; set; }

        private void Awake()
        {
            if (Instance)
            {
                // Destroys the earlier instance's component, not its GameObject, and keeps the new
                // one.
                Destroy(Instance);
                Debug.LogError($"Duplication instance of [ {this.GetType()} ] was destroyed");
            }
            
            Instance = this;

            // Falls back to the camera tagged MainCamera when none is assigned.
            if (mainCamera == null)
            {
                mainCamera = Camera.main;
            }
        }

        private void PlaySound(AudioClip audioClip, Vector3 position, float volume = 1f)
        {
            // Plays nothing outside play mode.
            if (!Application.isPlaying)
            {
                return;
            }
            AudioSource.PlayClipAtPoint(audioClip, position, volume);
        }

        private void PlaySound(AudioClip[] audioClipArray, Vector3 position, float volume = 1f)
        {
            if (!Application.isPlaying)
            {
                return;
            }
            // Random.Range with ints excludes the upper bound, so any index is valid; an empty
            // array throws.
            AudioSource.PlayClipAtPoint(audioClipArray[Random.Range(0, audioClipArray.Length)], position, volume);
        }

        // =================
        // PlaySoundCharacterDeath
        // =================
        public void PlaySoundCharacterDeath(float volume = 1f)
        {
            // Without a camera, the sound plays at the world origin.
            var position = Vector3.zero;
            if (mainCamera)
            {
                position = mainCamera.transform.position;
            }
            PlaySoundCharacterDeath(position, volume);
        }
        
        public void PlaySoundCharacterDeath(Vector3 position, float volume = 1f)
        {
            PlaySound(soundConfig.characterDeath, position, volume);
        }
        
        // =================
        // PlaySoundFootstep
        // =================
        public void PlaySoundCharacterFootstep(float volume = 1f)
        {
            var position = Vector3.zero;
            if (mainCamera)
            {
                position = mainCamera.transform.position;
            }
            PlaySoundCharacterFootstep(position, volume);
        }
        
        public void PlaySoundCharacterFootstep(Vector3 position, float volume = 1f)
        {
            PlaySound(soundConfig.characterFootstep, position, volume);
        }
        
        // =================
        // PlaySoundCharacterJump
        // =================
        public void PlaySoundCharacterJump(float volume = 1f)
        {
            var position = Vector3.zero;
            if (mainCamera)
            {
                position = mainCamera.transform.position;
            }
            PlaySoundCharacterJump(position, volume);
        }
        
        public void PlaySoundCharacterJump(Vector3 position, float volume = 1f)
        {
            PlaySound(soundConfig.characterJump, position, volume);
        }

        // =================
        // PlaySoundCharacterPush
        // =================
        public void PlaySoundCharacterPush(float volume = 1f)
        {
            var position = Vector3.zero;
            if (mainCamera)
            {
                position = mainCamera.transform.position;
            }
            PlaySoundCharacterPush(position, volume);
        }
        
        public void PlaySoundCharacterPush(Vector3 position, float volume = 1f)
        {
            PlaySound(soundConfig.characterPush, position, volume);
        }
        
        // =================
        // PlaySoundCharacterPickup
        // =================
        public void PlaySoundCharacterPickup(float volume = 1f)
        {
            var position = Vector3.zero;
            if (mainCamera)
            {
                position = mainCamera.transform.position;
            }
            PlaySoundCharacterPickup(position, volume);
        }
        
        public void PlaySoundCharacterPickup(Vector3 position, float volume = 1f)
        {
            PlaySound(soundConfig.characterPickup, position, volume);
        }
    }
}
