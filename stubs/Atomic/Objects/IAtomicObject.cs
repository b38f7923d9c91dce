// Replaces the outside Atomic framework: an object whose members are found by string key and tagged by type strings.
namespace Atomic.Objects
{
    public interface IAtomicObject
    {
        bool Is(string type);
        T Get<T>(string key);
        bool TryGet<T>(string key, out T value);
    }
}
