// Stand-in for the Unity engine: finds message methods (Awake, Update, OnTriggerEnter, ...) by name and parameters and calls them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Send(MonoBehaviour target, string message)
        {
            Invoke(target, message, Type.EmptyTypes, Array.Empty<object>());
        }

        /// <summary>
        /// Sends a one-argument message (OnTriggerEnter(Collider), OnCollisionEnter(Collision), ...) to every behaviour of an
        /// active scene object; as in Unity, disabled behaviours get these too.
        /// </summary>
        internal static void SendToObject<T>(GameObject gameObject, string message, T argument)
        {
            if (!gameObject.activeInHierarchy || !gameObject.isLive)
            {
                return;
            }

            var parameters = new[] { typeof(T) };
            var arguments = new object[] { argument };
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.destroyed && behaviour.awoken)
                {
                    Invoke(behaviour, message, parameters, arguments);
                }
            }
        }

        // As in Unity, an exception a message throws is logged and the player loop goes on.
        private static void Invoke(MonoBehaviour target, string message, Type[] parameters, object[] arguments)
        {
            MethodInfo method = Find(target.GetType(), message, parameters);
            try
            {
                method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception exception)
            {
                Debug.LogError(exception);
            }
        }

        // The most derived declaration on the script's class chain, private ones included; cached per class.
        private static MethodInfo Find(Type type, string message, Type[] parameters)
        {
            if (s_Methods.TryGetValue((type, message), out MethodInfo method))
            {
                return method;
            }

            for (Type current = type; current != typeof(MonoBehaviour) && method == null; current = current.BaseType)
            {
                method = current.GetMethod(message, Declared, null, parameters, null);
            }

            s_Methods[(type, message)] = method;
            return method;
        }
    }
}
