// Stand-in for the Unity engine: the host's side of the player loop (what Unity's runtime does between frames).
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// One frame: input edges, Start for behaviours not yet started, FixedUpdate in fixed steps each followed by the
        /// physics step and the WaitForFixedUpdate coroutines, Update, the other coroutines, LateUpdate, then due destroys.
        /// </summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            Input.BeginFrame();
            Time.BeginFrame(deltaTime);
            Scene.StartPending();
            while (Time.BeginFixedStep())
            {
                Scene.SendToAll("FixedUpdate");
                PhysicsWorld.Step(Time.fixedDeltaTime);
                Coroutine.ResumeFixed();
                Scene.StartPending();
            }

            Scene.SendToAll("Update");
            Coroutine.ResumeFrame();
            Scene.SendToAll("LateUpdate");
            Scene.FlushDestroys();
        }

        public static void Frames(int count, float deltaTime = 0.02f)
        {
            for (int i = 0; i < count; i++)
            {
                Frame(deltaTime);
            }
        }

        /// <summary>As many frames as cover the seconds (unscaled).</summary>
        public static void Seconds(float seconds, float deltaTime = 0.02f)
        {
            Frames((int)Math.Ceiling(seconds / deltaTime - 1e-4), deltaTime);
        }

        /// <summary>Unloads everything without messages and puts time, input, physics and random back to their start.</summary>
        public static void Reset()
        {
            Scene.Reset();
            Coroutine.Reset();
            PhysicsWorld.Reset();
            Time.Reset();
            Input.Reset();
            Random.Reset();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        /// <summary>Holds or releases a key from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            Input.SetKey(key, held);
        }

        /// <summary>The value Input.GetAxis gives for the axis until set again (e.g. "Mouse X" as this frame's mouse delta).</summary>
        public static void SetAxis(string axisName, float value)
        {
            Input.SetAxis(axisName, value);
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.SetMousePosition(position);
        }

        /// <summary>
        /// A new GameObject that is an asset, not part of the scene: it and the children put under it get no messages,
        /// are not found and are not hit by physics. Object.Instantiate of it gives a live scene object.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { isAsset = true };
        }
    }
}
