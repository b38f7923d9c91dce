/*
 * Fades an AudioSource by how far a character is from this object. Awake sizes the required sphere
 * trigger to maxRadius. When a character enters, playback starts at zero volume and the character
 * is remembered. Each stay frame sets the volume from its distance, and its exit stops playback
 * and clears it. Only objects whose AtomicObject is TypeCharacter are tracked, one at a time.
 */
using Atomic.Objects;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    /// <summary>
    ///  Speaker or water source emitting sound in 3D world
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(SphereCollider))]
    public sealed class SoundFadeSphereTrigger : MonoBehaviour
    {
        [SerializeField]
        private float minRadius = 10f;
        
        [SerializeField]
        private float maxRadius = 25f;
        
        [SerializeField]
        private DebugData debugData;
        
        [SerializeField]
        private AudioSource audioSource;
        
        private float _distance;
        private float _volumeNormalized;
        private AtomicObject _atomicObject;
        private SphereCollider _sphereCollider;

        private void Awake()
        {
            // -1 stands for no distance measured yet; it is reset to -1 on every tracked enter and
            // exit.
            _distance = -1;

            _sphereCollider = GetComponent<SphereCollider>();
            _sphereCollider.radius = maxRadius;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!_sphereCollider.enabled)
            {
                return;
            }
            
            if (!audioSource.enabled)
            {
                return;
            }

            if (!other.TryGetComponent<AtomicObject>(out var atomicObject))
            {
                return;
            }

            if (!atomicObject.Is("TypeCharacter"))
            {
                return;
            }

            // A newly entering character replaces any tracked one, and the earlier character's
            // exit is then ignored by the check in OnTriggerExit.
            _distance = -1;
            _atomicObject = atomicObject;
            
            audioSource.volume = 0f;
            audioSource.Play();
        }

        private void OnTriggerStay(Collider other)
        {
            if (_atomicObject == null)
            {
                return;
            }
            
            // The distance is always taken to the tracked character, even when this stay callback
            // comes from a different collider.
            _distance = Vector3.Distance(_atomicObject.transform.position, transform.position);
            
            // Volume is 1 inside minRadius, 0 at maxRadius and linear in between. With radii 10
            // and 25, a distance of 17.5 gives (25 - 17.5) / 15 = 0.5. The two radii must differ,
            // because their difference is the divisor.
            _volumeNormalized = (maxRadius - Mathf.Clamp(_distance, minRadius, maxRadius)) / (maxRadius - minRadius);
            audioSource.volume = _volumeNormalized;

            if (!debugData.isDebugging)
            {
                return;
            }
            
            // Green line at full volume, yellow while the sound is fading.
            if (_volumeNormalized >= 1)
            {
                Debug.DrawLine(transform.position, other.transform.position, Color.green);
            }
            else
            {
                Debug.DrawLine(transform.position, other.transform.position, Color.yellow);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (!_sphereCollider.enabled)
            {
                return;
            }
            
            if (!audioSource.enabled)
            {
                return;
            }
            
            // Only the tracked character's own exit stops the sound.
            if (_atomicObject == null || other.gameObject != _atomicObject.gameObject)
            {
                return;
            }
            
            _distance = -1;
            _atomicObject = null;
            
            audioSource.Stop();
        }

        /// <summary>
        /// In the editor, the inner full-volume sphere is drawn in green and the outer fade limit
        /// in yellow.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (!debugData.isDebugging)
            {
                return;
            }

            var transformPosition = transform.position;
            
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transformPosition, minRadius);
            
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transformPosition, maxRadius);
        }
    }
}
