// Stand-in for the Unity engine: the camera as a transform that turns screen points into rays (nothing is rendered).
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // A fixed screen and a plain pinhole projection: 1920x1080 pixels, 60 degrees vertical field of view.
        private const float ScreenWidth = 1920f;
        private const float ScreenHeight = 1080f;
        private const float FieldOfView = 60f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsByType<Camera>(FindObjectsSortMode.None))
                {
                    if (camera.enabled && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }

                return null;
            }
        }

        /// <summary>A ray from the camera's position through the screen point (pixels, origin bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float halfHeight = ScreenHeight / 2f;
            float tan = MathF.Tan(FieldOfView * MathF.PI / 360f);
            var local = new Vector3((pos.x - ScreenWidth / 2f) / halfHeight * tan, (pos.y - halfHeight) / halfHeight * tan, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
