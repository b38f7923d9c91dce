/*
 * Dims the Light on this object linearly to zero over life seconds. When killAfterLife is set, it
 * removes the Light once intensity reaches zero.
 */
using UnityEngine;

namespace EpicToonFX
{
    public class ETFXLightFade : MonoBehaviour
    {
        [Header("Seconds to dim the light")]
        public float life = 0.2f;
        public bool killAfterLife = true;

        Light li;
        float initIntensity;

        // Use this for initialization
        void Start()
        {
            if (gameObject.GetComponent<Light>())
            {
                li = gameObject.GetComponent<Light>();
                initIntensity = li.intensity;
            }
            else
                print("No light object found on " + gameObject.name);
        }

        // Update is called once per frame
        void Update()
        {
            // After the Light is destroyed this check fails, so updates stop touching li.
            if (gameObject.GetComponent<Light>())
            {
                // Each frame subtracts a share of the starting intensity, so it reaches zero after
                // life seconds. For example, initIntensity 2, life 0.2 and deltaTime 0.02 remove
                // 0.2 per frame, which takes ten frames.
                li.intensity = li.intensity - (initIntensity * (Time.deltaTime / life));
                if (killAfterLife && li.intensity <= 0.0)
                    Destroy(gameObject.GetComponent<Light>());
            }
        }
    }
}
