// Replaces the outside Atomic framework: typed look-ups of an atomic object's values, variables and actions.
using Atomic.Elements;
using Atomic.Objects;

namespace Atomic.Extensions
{
    /// <summary>
    /// Each look-up answers null (or false) when the key is missing or holds another kind of element.
    /// </summary>
    public static class AtomicObjectExtensions
    {
        public static IAtomicValue<T> GetValue<T>(this IAtomicObject obj, string key)
        {
            return obj.Get<IAtomicValue<T>>(key);
        }

        public static bool TryGetValue<T>(this IAtomicObject obj, string key, out IAtomicValue<T> value)
        {
            return obj.TryGet(key, out value);
        }

        public static IAtomicVariable<T> GetVariable<T>(this IAtomicObject obj, string key)
        {
            return obj.Get<IAtomicVariable<T>>(key);
        }

        public static IAtomicAction GetAction(this IAtomicObject obj, string key)
        {
            return obj.Get<IAtomicAction>(key);
        }

        public static IAtomicAction<T> GetAction<T>(this IAtomicObject obj, string key)
        {
            return obj.Get<IAtomicAction<T>>(key);
        }

        public static bool TryGetAction(this IAtomicObject obj, string key, out IAtomicAction action)
        {
            return obj.TryGet(key, out action);
        }

        /// <summary>
        /// Does nothing when the key holds no such action.
        /// </summary>
        public static void InvokeAction(this IAtomicObject obj, string key)
        {
            obj.GetAction(key)?.Invoke();
        }

        public static void InvokeAction<T>(this IAtomicObject obj, string key, T args)
        {
            obj.GetAction<T>(key)?.Invoke(args);
        }
    }
}
