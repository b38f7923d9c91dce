/*
 * Turns the object every frame by rotateVector degrees per second, in local or world space as
 * chosen by rotateSpace.
 */
using UnityEngine;

namespace EpicToonFX
{
    public class ETFXRotation : MonoBehaviour
    {

        public spaceEnum rotateSpace;

        public enum spaceEnum { Local, World };
        [Header("Rotate axises by degrees per second")] public Vector3 rotateVector = Vector3.zero;

        void Start()
        {

        }

        void Update()
        {
            if (rotateSpace == ETFXRotation.spaceEnum.Local)
                transform.Rotate(rotateVector * Time.deltaTime);
            if (rotateSpace == ETFXRotation.spaceEnum.World)
                transform.Rotate(rotateVector * Time.deltaTime, Space.World);
        }
    }
}
