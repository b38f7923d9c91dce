/*
 * At start, scales the AudioSource pitch by a random factor within plus or minus randomPercent; 10
 * gives 0.9 to 1.1.
 */
using UnityEngine;

namespace EpicToonFX {

    public class ETFXPitchRandomizer : MonoBehaviour {

        public float randomPercent = 10;

        void Start() {
            var audio = transform.GetComponent<AudioSource>();
            audio.pitch *= 1 + Random.Range(-randomPercent / 100, randomPercent / 100);
        }

    }
}
