/*
 * An interface for objects whose poolable flag can be set and queried.
 */
namespace AtomicExt.Components
{
    public interface ITransformPoolable
    {
        void SetPoolable(bool value);
        bool IsPoolable();
    }

}
