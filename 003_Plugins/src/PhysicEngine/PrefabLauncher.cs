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
                Rigidbody ToLaunchA = Instantiate(ToLaunch, transform.position, transform.rotation);
                // VelocityChange ignores mass, so each copy leaves at Force units per second; it
                // is destroyed 8 seconds later.
                ToLaunchA.AddForce(transform.forward * Force, ForceMode.VelocityChange);
                Destroy(ToLaunchA.gameObject, 8);
            }
        }
    }
}
