/*
 * When Return is pressed, spawns a copy of the ToLaunch rigidbody at this object's position and
 * rotation and pushes it forward. The copy is destroyed 8 seconds later.
 */
using UnityEngine;

namespace PhysicEngine
{
    public class PrefabLauncher : MonoBehaviour
    {
        public Rigidbody ToLaunch;
        public float Force;

        void Update()
        {
            if(Input.GetKeyDown(KeyCode.Return))
            {
                Rigidbody launched = Instantiate(ToLaunch, transform.position, transform.rotation);
                // VelocityChange ignores mass, so Force is the added speed in units per second.
                launched.AddForce(transform.forward * Force, ForceMode.VelocityChange);
                Destroy(launched.gameObject, 8);
            }
        }
    }
}
