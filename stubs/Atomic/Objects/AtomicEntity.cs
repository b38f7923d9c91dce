// Replaces the outside Atomic framework: the component base that every atomic object is cast to.
using UnityEngine;

namespace Atomic.Objects
{
    public abstract class AtomicEntity : MonoBehaviour, IAtomicObject
    {
        public abstract bool Is(string type);
        public abstract T Get<T>(string key);
        public abstract bool TryGet<T>(string key, out T value);
    }
}
